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
-- The price in cyans of each purchase, one row per Server.Sql.TypePurchase value from 1: the
-- shop reads them in ID order.
INSERT INTO TablePurchasePrice (ID, Price) VALUES
  (1, 500), -- eCharactersSlots
  (2, 100), -- eModifyCharacter
  (3, 100), -- eModifyTeam
  (4, 300), -- eAboLiguePro
  (5, 500), -- ePackAboLiguePro
  (6, 200), -- ePackTactic
  (7, 100), -- eGamePlan
  (8, 100), -- ePlayBook
  (9, 100), -- eTraining
  (10, 100), -- eScouts
  (11, 200), -- ePackEvolution
  (12, 100), -- eRoster
  (13, 100), -- eInjuries
  (14, 100), -- ePackTitular
  (15, 50), -- eAffinity
  (16, 50), -- eTeamAffinity
  (17, 100), -- eTrainingBoost
  (18, 100), -- eTrainingAuto
  (19, 100), -- eRosterCarac
  (20, 50), -- eInfoLeague
  (21, 200), -- eAboLigueUni
  (22, 100), -- eMoney
  (23, 300), -- RETURN_LEAGUEPRO
  (24, 10), -- Password
  (25, 1000), -- FacilityClub
  (26, 500), -- FacilityManagerCenter
  (27, 500), -- FacilityMedicalCenter
  (28, 300), -- FacilityScoutingDpt
  (29, 300), -- FacilityTrainingDpt
  (30, 800), -- FacilitySpecialPack
  (31, 100), -- PromotionCoinProfile
  (32, 100), -- PromotionSharpshooter
  (33, 100), -- PromotionPlayerManager
  (34, 250), -- AMPromotionsPack
  (35, 100), -- MagicBalls
  (36, 50), -- TransferFee
  (37, 50), -- MedicalCertificate
  (38, 100), -- AMKitMedium
  (39, 150), -- AMKitIntermediate
  (40, 150), -- AMKitupperpasses
  (41, 200), -- AMKitHigh
  (42, 250), -- AMKitNeckbeard
  (43, 250), -- AMKitVeryHigh
  (44, 300), -- AMKitExtremeLong
  (45, 300), -- AMKitExtremeShort
  (46, 350), -- AMKitPerformerHigh
  (47, 350), -- AMKitPerformerLow
  (48, 200), -- CreateTeam
  (49, 150), -- ScoutPack
  (50, 100), -- ShortListSlots
  (51, 150), -- BuySearchPlayerPack
  (52, 100); -- BuyRandomPack
