-- FootUsCommon.db: the database the settings' DatabaseName names (DBConfig's common connection):
-- the accounts and the address of each world's database.
CREATE TABLE TableAccount (ID INTEGER PRIMARY KEY AUTOINCREMENT, Email TEXT, Password TEXT, Cyans INTEGER, ExtraSlot INTEGER,
  Login TEXT, IdSponsorship INTEGER, IdSponsor INTEGER, Token TEXT, FacebookId TEXT);
CREATE TABLE TableWorldAddress (ID INTEGER PRIMARY KEY AUTOINCREMENT, ServerRead TEXT, ServerWrite TEXT, DatabaseRead TEXT,
  DatabaseWrite TEXT, IdAppServer INTEGER, IdAppServerOrigin INTEGER);
-- Price of each purchase type (ID is the Server.Sql.TypePurchase value).
CREATE TABLE TablePurchasePrice (ID INTEGER PRIMARY KEY, Price INTEGER);

-- World 1, which ShadowScheduler's InitSqlParameter selects for "World 1" and opens as the
-- world database (FootUsWorld.db beside this file).
INSERT INTO TableWorldAddress (ID, ServerRead, ServerWrite, DatabaseRead, DatabaseWrite, IdAppServer, IdAppServerOrigin)
  VALUES (1, 'localhost', 'localhost', 'FootUsWorld.db', 'FootUsWorld.db', 0, 0);

-- Account 1, the local player's, which the client signs in as it starts (Page); no password
-- opens it from the login form.
INSERT INTO TableAccount (ID, Email, Password, Cyans, ExtraSlot, Login, IdSponsorship, IdSponsor, Token, FacebookId)
  VALUES (1, '', '', 0, 0, 'Player', 0, 0, '', '');
