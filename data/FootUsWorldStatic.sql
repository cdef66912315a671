-- FootUsWorldStatic.db: the schema of a world database and the static rows every world reads.
-- FootUsWorld.sql reads this file and adds the rows of the running world.
-- Tables and columns are those the SqlTable* classes (012_ServerSql, 011_SimulationServer,
-- 010_ToolDB) name; ID is the row id that SqlTable.Insert reads back with last_insert_rowid().

-- Players, teams, managers
CREATE TABLE TablePlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, Surname TEXT, Name TEXT, IdWorld INTEGER, TypeLeague INTEGER,
  IdTeam INTEGER, IdTeamPrevious INTEGER, IdPlayerType INTEGER, Titular INTEGER, IdTeamHighSchool INTEGER, IdTeamUniversity INTEGER,
  Signed INTEGER, Number INTEGER, Year INTEGER, Height REAL, Weight REAL,
  Strenght REAL, Strenght_Base REAL, Strenght_Potential REAL, Speed REAL, Speed_Base REAL, Speed_Potential REAL,
  Acceleration REAL, Acceleration_Base REAL, Acceleration_Potential REAL, Agility REAL, Agility_Base REAL, Agility_Potential REAL,
  Jumping REAL, Jumping_Base REAL, Jumping_Potential REAL, Stamina REAL, Stamina_Base REAL, Stamina_Potential REAL,
  Resistance REAL, Coordination REAL, Coordination_Base REAL, Intelligence REAL, Intelligence_Base REAL,
  Discipline REAL, Discipline_Base REAL, Moral REAL, Playmaker REAL, Work_Ethic REAL, Life_Style REAL,
  Arm REAL, Arm_Base REAL, Hand REAL, Hand_Base REAL, Foot REAL, Foot_Base REAL, Kick REAL, Kick_Base REAL,
  Fame INTEGER, Loyalty INTEGER, Affinity INTEGER, AffinityOld INTEGER, RefuseToPlay INTEGER, WeekInjury INTEGER,
  WeekSuspension INTEGER, Position INTEGER, IdSkillOne INTEGER, IdSkillTwo INTEGER);
CREATE TABLE TableTeam (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, City TEXT, TypeStadium INTEGER, TypeLatitude INTEGER,
  TypeLeague INTEGER, ColorPrimary INTEGER, ColorSecondary INTEGER, ColorInterface INTEGER, IdImageIcon INTEGER, IdImageMotif INTEGER,
  IdObjectiveHead INTEGER, IdObjectiveDef INTEGER, IdObjectiveAtt INTEGER, IdGeneralManager INTEGER, IdHeadCoach INTEGER,
  IdAssistDef INTEGER, IdAssistAtt INTEGER, IdWorld INTEGER, IdOwner INTEGER, IdTypeBonusGM INTEGER, IdTypeBonusHC INTEGER,
  IdTypeBonusAssitant INTEGER, StadiumName TEXT, IdTypeBonusGMDef INTEGER, IdTypeBonusHCDef INTEGER, IdTypeBonusAssitantDef INTEGER,
  IdDefaultTeam INTEGER, IdDefaultCity INTEGER, PhilosophySeason INTEGER, PhilosophyDay INTEGER, TypePlaybookAtt INTEGER,
  TypePlaybookDef INTEGER, TypeCoach INTEGER);
CREATE TABLE TableManager (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, TypeManager INTEGER, DateCreation DATETIME, IdTeam INTEGER,
  IdAccount INTEGER, IdImage INTEGER, DateConnection DATETIME, CarBuLsLsPr INTEGER, CarTtNgScTm INTEGER, CarTgGeOfAn INTEGER,
  CarOlMkDfTe INTEGER, Affinity INTEGER, IdWorld INTEGER, Titular INTEGER, Roster INTEGER, Training INTEGER, Gameplan INTEGER,
  Philosophy INTEGER);
CREATE TABLE TableBudget (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdWorld INTEGER, IdTeam INTEGER, EarningsBase INTEGER, Debts INTEGER,
  PaidWagesTitular INTEGER, PaidWagesDevelopment INTEGER, SigningBonusPaid INTEGER, FiringBonusPaid INTEGER, EarningsDivision INTEGER,
  EarningsConference INTEGER, EarningsBloodBowl INTEGER, EarningsMatch INTEGER);
CREATE TABLE TableContract (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, StartSeason INTEGER,
  EndSeason INTEGER, AnnualSalary INTEGER, Guarantee INTEGER, SigningBonus INTEGER, IsOffer INTEGER, IdWorld INTEGER, DateLimit DATETIME);
CREATE TABLE TableTransfert (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, IsOffer INTEGER,
  DraftTurnMain INTEGER, DraftTurnOption INTEGER, DraftTurnOptionValue INTEGER, DraftPlayerMain INTEGER,
  DraftPlayerMainIdPlayer INTEGER, DraftPlayerOption INTEGER, DraftPlayerOptionValue INTEGER,
  DraftPlayerOptionValueIdPlayer INTEGER, ChoiceTurnPlayer INTEGER, IdWorld INTEGER);
CREATE TABLE TableTransaction (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdWorld INTEGER, IdTeam INTEGER, IdPlayer INTEGER,
  TypeTransaction INTEGER, Season INTEGER, Day INTEGER, ContractLength INTEGER);
CREATE TABLE TableDraftRound (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdWorld INTEGER, Season INTEGER, TypeLeague INTEGER,
  Lap INTEGER, IdTeam INTEGER, IdPlayer INTEGER);
CREATE TABLE TableTurnExchange (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeamSource INTEGER, Turn INTEGER, IdTeamExchange INTEGER);
CREATE TABLE InfoDraftTeamPlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, Number INTEGER);
-- Which player type stands in for another once a type's players run out, in order (TeamSelect).
CREATE TABLE InfoPlayerTypeReplace (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayerType INTEGER, Number INTEGER,
  IdPlayerTypeReplace INTEGER);
CREATE TABLE InfoPlayerOrder (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, IdPlayerType INTEGER, Number INTEGER);
CREATE TABLE InfoPlayerFavorite (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, IdPlayerType INTEGER,
  Number INTEGER);
CREATE TABLE InfoDraftTeamPlayerType (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TypePlayer INTEGER, Number INTEGER);
CREATE TABLE TableTeamScout (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, Scouted INTEGER,
  Season INTEGER, Day INTEGER);
CREATE TABLE TableTeamShortList (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER, TypeScout INTEGER);
CREATE TABLE TablePlayerInjury (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, TypeInjury INTEGER, Duration REAL,
  IsSerious INTEGER, TimeOff INTEGER, Day INTEGER);
CREATE TABLE TablePlayerSuspension (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, Duration INTEGER);
CREATE TABLE TablePlayerRotation (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, RotateReplace INTEGER, RotateRest INTEGER,
  TypeYard INTEGER, TypeAttempt INTEGER, TypePosition INTEGER);
CREATE TABLE TablePlayerGameKnowledge (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, IdGame INTEGER, Knowledge REAL);
CREATE TABLE TablePlayerFace (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, FaceImage BLOB, FaceParameters BLOB);
CREATE TABLE TablePlayerBadFace (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, FaceImage BLOB, FaceParameters BLOB);
CREATE TABLE TableObjective (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, TypeManager INTEGER);
CREATE TABLE TableImage (ID INTEGER PRIMARY KEY AUTOINCREMENT, Data BLOB);
CREATE TABLE TablePurchase (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdAccount INTEGER, IdCharacter INTEGER, TypePurchase INTEGER,
  ExpirationSeason INTEGER, ExpirationDay INTEGER);
CREATE TABLE TablePrices (ID INTEGER PRIMARY KEY AUTOINCREMENT, TypePayment INTEGER, Cyans INTEGER, EuroPrice REAL, USD_Price REAL);
CREATE TABLE TableNews (ID INTEGER PRIMARY KEY AUTOINCREMENT, TypeNews INTEGER, TypeLeague INTEGER, IdWorld INTEGER,
  IdPlayer INTEGER, IdTeam INTEGER, Week INTEGER, Data TEXT);
CREATE TABLE TableMailRecipient (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdMail INTEGER, IdToTeam INTEGER, Recept INTEGER);
CREATE TABLE TableMail (ID INTEGER PRIMARY KEY AUTOINCREMENT, Date DATETIME, IdFromTeam INTEGER, Subject TEXT, Mail TEXT);
CREATE TABLE InfoChatMessage (ID INTEGER PRIMARY KEY AUTOINCREMENT, MessageId INTEGER);

-- World state, scheduler, training
CREATE TABLE TableWorld (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, TypeTimeZone INTEGER, TypeContinent INTEGER);
CREATE TABLE InfoCurrent (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdWorld INTEGER, Season INTEGER, Day INTEGER, Hour INTEGER,
  Date DATETIME, Granularity INTEGER, StartSeason INTEGER, Stop INTEGER, DelayMatch INTEGER);
CREATE TABLE TableSchedulerTask (ID INTEGER PRIMARY KEY AUTOINCREMENT, TypeTask INTEGER, Season INTEGER, Day INTEGER,
  TypeLeague INTEGER, TypeStatus INTEGER, IdWorld INTEGER, Hour INTEGER, DateEnd DATETIME);
CREATE TABLE TableTraining (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TypeManager INTEGER, TypeTraining INTEGER,
  IdPlayer INTEGER, IdGame INTEGER, TypePlayerGroup1 INTEGER, TypePlayerGroup2 INTEGER);
CREATE TABLE TableTrainingResult (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, TypeTrainingResult INTEGER,
  Value REAL, RegisValue REAL);
CREATE TABLE TableTrainingGameResult (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, IdGame INTEGER, Value REAL,
  RegisValue REAL);
CREATE TABLE InfoTeamMatchModifier (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdGame INTEGER);
CREATE TABLE InfoPlayerMatchModifier (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdPlayer INTEGER,
  TypeMatchModifier INTEGER);
CREATE TABLE InfoData (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Value REAL);
CREATE TABLE TableChampionship (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdWorld INTEGER, Season INTEGER, TypeLeague INTEGER,
  IdTeam INTEGER, Division INTEGER, Victory INTEGER, Defeat INTEGER, Neutral INTEGER, PointWin INTEGER, PointLost INTEGER);

-- Game plans and playbook
CREATE TABLE TableGamePlanCriteria (ID INTEGER PRIMARY KEY AUTOINCREMENT, TypeAttempt INTEGER, TypeClock INTEGER,
  TypeYardToCover INTEGER, TypeScore INTEGER, TypePosition INTEGER, TypeFormation INTEGER, IdTeam INTEGER, TypeGamePlan INTEGER, Name TEXT);
CREATE TABLE TableGamePlanOffensive (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdCriteria INTEGER, PassVsRun INTEGER,
  TackleVsLine INTEGER, DirectVsFeint INTEGER, RbVSFb INTEGER, BlockVSTrace INTEGER, ShortVsMiddleLong INTEGER, TypeFormation INTEGER);
CREATE TABLE TableGamePlanSpecial (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdCriteria INTEGER, PlayVsKick INTEGER);
CREATE TABLE TableGamePlanDefensive (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdCriteria INTEGER,
  WithoutBlitzVsWith INTEGER, DbBlitzVsLbBlitz INTEGER, DlGapCVsDlRush INTEGER, ZoneCoverVsManCover INTEGER,
  ManBumpVsManShader INTEGER, ZoneBlitzVsLbCover INTEGER, TypeFormation INTEGER);
CREATE TABLE TableGamePlanLight (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TypePlaybook INTEGER, PassRun INTEGER,
  TackleLine INTEGER, DirectFeint INTEGER, HbFb INTEGER, ShortLong INTEGER, BlitzNoYes INTEGER, ZoneMan INTEGER);
CREATE TABLE TableTeamGame (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdGame INTEGER, TypePlaybook INTEGER,
  Operation INTEGER);
CREATE TABLE InfoGamePlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdGame INTEGER, IdTeam INTEGER, IdFormationItem INTEGER, IdPlayer INTEGER);
CREATE TABLE InfoGameClass (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdGame INTEGER, TypeGameClass INTEGER);
CREATE TABLE Game (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, idFormation INTEGER);
CREATE TABLE Game_Type (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, idGame_Type_Group INTEGER, FormationFast INTEGER,
  FormationHandy INTEGER, FormationElusive INTEGER, FormationVersatil INTEGER, FormationNormal INTEGER, FormationWeight INTEGER,
  FormationStrong INTEGER, FormationPower INTEGER, FormationPrevent INTEGER, FormationCover INTEGER);
CREATE TABLE Formation (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, idGame_Type INTEGER, idTypeBonusAssitant INTEGER,
  ReceiverCount INTEGER);
CREATE TABLE Formation_Item (ID INTEGER PRIMARY KEY AUTOINCREMENT, idFormation INTEGER, idPlayer_Type INTEGER, iNumber INTEGER,
  X REAL, Y REAL);
CREATE TABLE Game_Player_Actions (ID INTEGER PRIMARY KEY AUTOINCREMENT, idGame INTEGER, idFormation_Item INTEGER,
  idPlaybook_Actions INTEGER, Argument1 TEXT, Argument2 TEXT, iOrder INTEGER);
CREATE TABLE Playbook_Actions (ID INTEGER PRIMARY KEY AUTOINCREMENT, idPlaybook_Action_Arg1 INTEGER, idPlaybook_Action_Arg2 INTEGER,
  idPlaybook_Action_Step INTEGER);
CREATE TABLE Route_Type (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, idPlayer_Type_Group INTEGER, idRoute_Size INTEGER);
CREATE TABLE Route_Actions (ID INTEGER PRIMARY KEY AUTOINCREMENT, idRoute_Type INTEGER, idRoute_Actions_Type INTEGER,
  Argument TEXT, iOrder INTEGER);
CREATE TABLE Zones (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, X REAL, Y REAL, idZonesType INTEGER);
CREATE TABLE Parameter_Motion (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, X REAL, Y REAL);
CREATE TABLE Parameter_Shift (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, X REAL, Y REAL);
CREATE TABLE Formulas (ID INTEGER PRIMARY KEY AUTOINCREMENT, FORMULA TEXT);
CREATE TABLE TypeBonusAssitant (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, VALUE INTEGER, IdTypeBonusHC INTEGER);
CREATE TABLE TypeBonusHC (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, VALUE INTEGER, IdTypeBonusGM INTEGER);
CREATE TABLE TypeBonusGM (ID INTEGER PRIMARY KEY AUTOINCREMENT, CONSTANT TEXT, VALUE INTEGER, IsOffense INTEGER);

-- Statistics
CREATE TABLE StatMatch (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeamLocal INTEGER, IdTeamVisitor INTEGER, IdStatReplay INTEGER,
  TypeMatch INTEGER, IdTeamWin INTEGER, IdWorld INTEGER, TypeLeague INTEGER, Season INTEGER, Week INTEGER, ScoreLocal INTEGER,
  ScoreVisitor INTEGER, TypeStatus INTEGER, DateEnd DATETIME, Seed INTEGER, ScoreVisitorQ1 INTEGER, ScoreVisitorQ2 INTEGER,
  ScoreVisitorQ3 INTEGER, ScoreVisitorQ4 INTEGER, ScoreVisitorOT INTEGER, ScoreLocalQ1 INTEGER, ScoreLocalQ2 INTEGER,
  ScoreLocalQ3 INTEGER, ScoreLocalQ4 INTEGER, ScoreLocalOT INTEGER, PossessionLocal INTEGER, PossessionVisitor INTEGER,
  TimeMatch INTEGER, TimeAggreg INTEGER);
CREATE TABLE StatQuarter (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdStatMatch INTEGER, IndexInMatch INTEGER);
CREATE TABLE StatGame (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdStatQuarter INTEGER, IdGameLocal INTEGER, IdGameVisitor INTEGER,
  ProgressionLocal REAL, ProgressionVisitor REAL);
CREATE TABLE StatTeam (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdStatMatch INTEGER, IdTeamOpponent INTEGER);
CREATE TABLE StatPlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdStatTeam INTEGER, IdPlayer INTEGER);
CREATE TABLE StatAction (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdStatPlayer INTEGER, IdTypeStat INTEGER, Value REAL,
  IdStatGame INTEGER, Second INTEGER);
CREATE TABLE StatReplay (ID INTEGER PRIMARY KEY AUTOINCREMENT, Data BLOB);
CREATE TABLE StatAgrMatch (ID INTEGER PRIMARY KEY AUTOINCREMENT, Data BLOB, IdStatMatch INTEGER);
CREATE TABLE StatAgrTeam (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TypeMatch INTEGER, Season INTEGER,
  TypeLeague INTEGER, TeamProfile TEXT, Stadium TEXT, LastGame TEXT, RawOffStat TEXT, RawDefStat TEXT, RawOffRank TEXT,
  RawDefRank TEXT, RawTeamVsOpponent TEXT, RawOpponentVsTeam TEXT, RawSeasonWin TEXT, VictoryDefeatNeutral TEXT, Position INTEGER);
CREATE TABLE StatAgrTeamGame (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, IdGame INTEGER, TypeLeague INTEGER, RawStats TEXT);
CREATE TABLE StatAgrPlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, StatGroup INTEGER, Rank INTEGER, RawStats TEXT,
  RankCriteria REAL, RawStatsHeader TEXT, PlayerProfile TEXT, Season INTEGER, League INTEGER, IdTeam INTEGER, TypeMatch INTEGER);
CREATE TABLE StatAgrPlayerMatch (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, StatGroup INTEGER, Rank INTEGER,
  RawStats TEXT, RankCriteria REAL, RawStatsHeader TEXT, PlayerProfile TEXT, Season INTEGER, League INTEGER, IdTeam INTEGER,
  TypeMatch INTEGER, IdStatMatch INTEGER, Week INTEGER, ScoreLocal INTEGER, ScoreVisitor INTEGER, OpponentTeamName TEXT,
  IsVictory INTEGER);
CREATE TABLE StatAgrPlayerMain (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer INTEGER, PlayerType INTEGER, PlayerProfile TEXT,
  RawMainStats TEXT, RawMainStatsHeader TEXT, Season INTEGER, League INTEGER, IdTeam INTEGER);
CREATE TABLE StatAgrLeaderPlayer (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TeamName TEXT, TeamCity TEXT,
  Season INTEGER, League INTEGER, Total REAL, Rank INTEGER, TypeLeaderPlayer INTEGER, PlayerName TEXT, PlayerSurname TEXT,
  IdPlayer INTEGER, PlayerType INTEGER, TypeMatch INTEGER);
CREATE TABLE StatAgrLeaderTeam (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdTeam INTEGER, TeamName TEXT, TeamCity TEXT,
  Season INTEGER, League INTEGER, Total REAL, Rank INTEGER, TypeLeaderTeam INTEGER, TypeMatch INTEGER);

-- Static rows the generators read
-- Player_Type: one row per Server.Sql.Player_Type (QB .. P) with the creation ranges that
-- SqlTablePlayerTypeWithGenerator binds (ToolPlayer's roster generation); the same ranges for all.
CREATE TABLE Player_Type (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdPlayer_Type_Group INTEGER,
  Height_Creation_Min INTEGER, Height_Creation_Max INTEGER, Weight_Creation_Min INTEGER, Weight_Creation_Max INTEGER,
  Moral_Creation_Min INTEGER, Moral_Creation_Max INTEGER, Playmaker_Creation_Min INTEGER, Playmaker_Creation_Max INTEGER,
  Work_Ethic_Creation_Min INTEGER, Work_Ethic_Creation_Max INTEGER, Life_Style_Creation_Min INTEGER, Life_Style_Creation_Max INTEGER,
  Resistance_Creation_Min INTEGER, Resistance_Creation_Max INTEGER, Coordination_Creation_Min INTEGER, Coordination_Creation_Max INTEGER,
  Intelligence_Creation_Min INTEGER, Intelligence_Creation_Max INTEGER, Discipline_Creation_Min INTEGER, Discipline_Creation_Max INTEGER,
  Arm_Creation_Min INTEGER, Arm_Creation_Max INTEGER, Hand_Creation_Min INTEGER, Hand_Creation_Max INTEGER,
  Foot_Creation_Min INTEGER, Foot_Creation_Max INTEGER, Kick_Creation_Min INTEGER, Kick_Creation_Max INTEGER,
  Strenght_Creation_Min INTEGER, Strenght_Creation_Max INTEGER, Strenght_Potentiel INTEGER,
  Speed_Creation_Min INTEGER, Speed_Creation_Max INTEGER, Speed_Potentiel INTEGER,
  Acceleration_Creation_Min INTEGER, Acceleration_Creation_Max INTEGER, Acceleration_Potentiel INTEGER,
  Agility_Creation_Min INTEGER, Agility_Creation_Max INTEGER, Agility_Potentiel INTEGER,
  Jumping_Creation_Min INTEGER, Jumping_Creation_Max INTEGER, Jumping_Potentiel INTEGER,
  Stamina_Creation_Min INTEGER, Stamina_Creation_Max INTEGER, Stamina_Potentiel INTEGER);
INSERT INTO Player_Type SELECT column1, column2, 180, 200, 85, 130, 30, 70, 30, 70, 30, 70, 30, 70, 30, 70, 30, 70,
  30, 70, 30, 70, 30, 70, 30, 70, 30, 70, 30, 70, 30, 70, 80, 30, 70, 80, 30, 70, 80, 30, 70, 80, 30, 70, 80, 30, 70, 80
  FROM (VALUES (1,1),(2,2),(3,2),(4,3),(5,4),(6,5),(7,5),(8,5),(9,6),(10,6),(11,6),(12,7),(13,7),(14,8),(15,8),(16,8),(17,10),(18,9));

-- Player_Names: iPart 1 surnames, iPart 2 first names (ToolPlayer picks one of each at random).
CREATE TABLE Player_Names (ID INTEGER PRIMARY KEY AUTOINCREMENT, iPart INTEGER, Name TEXT);
INSERT INTO Player_Names (iPart, Name) VALUES (1,'Walker'),(1,'Brooks'),(1,'Hayes'),(1,'Dupont'),(1,'Moreau'),
  (2,'James'),(2,'Tyler'),(2,'Marcus'),(2,'Louis'),(2,'Hugo');

-- Skills a generated player may get; IdPlayerType 0 fits every type (CharacteristicsGenerator
-- draws two different ones, so two are the fewest).
CREATE TABLE Skill (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, IdPlayerType INTEGER, IdCaracOne INTEGER,
  BonusCaracOne REAL, IdCaracTwo INTEGER, BonusCaracTwo REAL);
INSERT INTO Skill (Name, IdPlayerType, IdCaracOne, BonusCaracOne, IdCaracTwo, BonusCaracTwo)
  VALUES ('SKILL_LEADER', 0, 0, 0, 0, 0), ('SKILL_CLUTCH', 0, 0, 0, 0, 0);

-- Team and city names ToolTeam.GenerateTeams draws from: 32 distinct of each for league One;
-- cities are filtered on the world's TypeContinent (FootUsWorld.sql's world has 1).
CREATE TABLE TableDefaultTeam (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT);
INSERT INTO TableDefaultTeam (Name) VALUES ('Bears'),('Bulls'),('Comets'),('Condors'),('Cougars'),('Coyotes'),('Dragons'),
  ('Eagles'),('Falcons'),('Foxes'),('Giants'),('Hawks'),('Hornets'),('Huskies'),('Jaguars'),('Knights'),('Lions'),('Lynx'),
  ('Mustangs'),('Owls'),('Panthers'),('Pirates'),('Raiders'),('Rams'),('Rangers'),('Rockets'),('Sharks'),('Stallions'),
  ('Titans'),('Vipers'),('Wolves'),('Wranglers');
CREATE TABLE TableDefaultCity (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, TypeContinent INTEGER);
INSERT INTO TableDefaultCity (Name, TypeContinent) SELECT column1, 1 FROM (VALUES ('Albany'),('Austin'),('Boise'),('Boston'),
  ('Buffalo'),('Dallas'),('Denver'),('Detroit'),('El Paso'),('Fresno'),('Houston'),('Lincoln'),('Memphis'),('Miami'),('Mobile'),
  ('Omaha'),('Orlando'),('Phoenix'),('Portland'),('Reno'),('Richmond'),('Salem'),('Seattle'),('Spokane'),('Tacoma'),('Tampa'),
  ('Toledo'),('Topeka'),('Tucson'),('Tulsa'),('Wichita'),('Yonkers'));

-- Injuries: every Server.Sql.TypeInjury (1 .. 18) in one class; ToolTraining reads the class of
-- the injury it draws and throws when there is none.
CREATE TABLE TableInjuryClass (ID INTEGER PRIMARY KEY AUTOINCREMENT, DurationLevel1 INTEGER, DurationLevel2 INTEGER,
  MalusLevel1 INTEGER, MalusLevel2 INTEGER);
CREATE TABLE TypeInjury (ID INTEGER PRIMARY KEY AUTOINCREMENT, IdInjuryClass INTEGER);
INSERT INTO TableInjuryClass (DurationLevel1, DurationLevel2, MalusLevel1, MalusLevel2) VALUES (1, 3, 5, 10);
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 18) INSERT INTO TypeInjury SELECT i, 1 FROM n;

-- The playbook settings TeamOperation.RestoreTeamGame reads (ToolTeam.AssignBasePlaybook, on
-- world creation) before it draws each team's attack (30 .. 37) and defence (38 .. 43) playbook.
INSERT INTO InfoData (Name, Value) VALUES ('PlaybookAtt', 30), ('PlaybookDef', 38);

-- The goals a general manager sets for his head coach (TypeManager 2) and his defense (3) and
-- offense (4) assistants (CharacterInscription); Name is a Localized id.
INSERT INTO TableObjective (Name, TypeManager) VALUES
  ('OBJECTIVE_PLAYOFFS', 2), ('OBJECTIVE_TITLE', 2), ('OBJECTIVE_YOUTH', 2),
  ('OBJECTIVE_DEFENSE_RANK', 3), ('OBJECTIVE_SACKS', 3),
  ('OBJECTIVE_OFFENSE_RANK', 4), ('OBJECTIVE_POINTS', 4);
-- The team philosophy (PhilosophieView, ToolTraining's game bonus): one chain a side, general
-- manager (IsOffense), head coach (its IdTypeBonusGM), assistant (its IdTypeBonusHC); the
-- formations name the assistant of their side (Formation.idTypeBonusAssitant). CONSTANT is a
-- Localized id; VALUE the bonus ToolTraining gives (5, 10, 15). Id 0 is no bonus.
INSERT INTO TypeBonusGM (ID, CONSTANT, VALUE, IsOffense) VALUES (1, 'BONUS_GM_OFFENSE', 5, 1), (2, 'BONUS_GM_DEFENSE', 5, 0);
INSERT INTO TypeBonusHC (ID, CONSTANT, VALUE, IdTypeBonusGM) VALUES (1, 'BONUS_HC_OFFENSE', 10, 1), (2, 'BONUS_HC_DEFENSE', 10, 2);
INSERT INTO TypeBonusAssitant (ID, CONSTANT, VALUE, IdTypeBonusHC) VALUES (1, 'BONUS_ASSISTANT_OFFENSE', 15, 1),
  (2, 'BONUS_ASSISTANT_DEFENSE', 15, 2);
-- The plays a match (011's Match.Init and Play1Game) loads and picks. One play per kind the
-- match asks for: attack and defence on a normal down (Game_Type group 1 and 2), and the
-- special teams (group 3, side read off the CONSTANT by SqlJoinGame). Game_Type.ID is the
-- Server.Sql.TypeGame value (Playbook casts it), Formation_Item.idPlayer_Type a Player_Type,
-- Playbook_Actions.ID the SimulationServer PlaybookAction it stands for (its select reads the ID
-- as the action) with its Playbook_Actions_Arg kinds (6 JOB, 9 GAP, 11 PUSH, 18 NONE,
-- 24 SPECIALTEAM_DIRECTION) and Playbook_Actions_Step (1 before, 2 after the snap).
-- The kickoff is game 0: GameBookLight answers every kickoff with 0 and both sides play it.
INSERT INTO Game_Type (ID, CONSTANT, idGame_Type_Group, FormationFast, FormationHandy, FormationElusive, FormationVersatil,
  FormationNormal, FormationWeight, FormationStrong, FormationPower, FormationPrevent, FormationCover)
  SELECT column1, column2, column3, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 FROM (VALUES (4, 'I_FORM', 1), (21, '_4_3', 2),
  (31, 'KICK_OFF', 3), (30, 'PUNT', 3), (32, 'PUNT_RETURN', 3), (34, 'FIELD_GOAL', 3), (35, 'FIELD_GOAL_BLOCK', 3));
INSERT INTO Formation (ID, CONSTANT, idGame_Type, idTypeBonusAssitant, ReceiverCount) VALUES (1, 'I_FORM', 4, 1, 3),
  (2, '_4_3', 21, 2, 0), (3, 'KICK_OFF', 31, 1, 0), (4, 'PUNT', 30, 1, 0), (5, 'PUNT_RETURN', 32, 2, 0),
  (6, 'FIELD_GOAL', 34, 1, 0), (7, 'FIELD_GOAL_BLOCK', 35, 2, 0);
INSERT INTO Game (ID, Name, idFormation) VALUES (0, 'KICK_OFF', 3), (1, 'I_FORM_RUN', 1), (2, '4_3_RUSH', 2), (3, 'PUNT', 4),
  (4, 'PUNT_RETURN', 5), (5, 'FIELD_GOAL', 6), (6, 'FIELD_GOAL_BLOCK', 7);
-- The attack plays in each attack playbook (TeamOperation draws 30 .. 37), the defence plays in
-- each defence playbook (38 .. 43): GetTeamPlaybook lists a team's plays from these rows.
WITH RECURSIVE n(i) AS (SELECT 30 UNION ALL SELECT i + 1 FROM n WHERE i < 43)
  INSERT INTO InfoGameClass (IdGame, TypeGameClass) SELECT Game.ID, i FROM Game, n
  WHERE (i < 38) = (Game.ID IN (0, 1, 3, 5));
-- Places in metres from the ball, X across, Y < 0 the side's own half (Team turns it its way).
INSERT INTO Formation_Item (ID, idFormation, idPlayer_Type, iNumber, X, Y) VALUES
  (1, 1, 6, 1, 0, -0.5), (2, 1, 7, 1, -1.2, -0.5), (3, 1, 7, 2, 1.2, -0.5), (4, 1, 8, 1, -2.4, -0.5), (5, 1, 8, 2, 2.4, -0.5),
  (6, 1, 5, 1, 3.6, -0.5), (7, 1, 1, 1, 0, -1.2), (8, 1, 3, 1, 0, -4), (9, 1, 2, 1, 0, -6), (10, 1, 4, 1, -10, -0.5),
  (11, 1, 4, 2, 10, -1),
  (12, 2, 11, 1, -3, -1), (13, 2, 11, 2, 3, -1), (14, 2, 9, 1, -1, -1), (15, 2, 9, 2, 1, -1), (16, 2, 12, 1, -4, -4),
  (17, 2, 12, 2, 4, -4), (18, 2, 13, 1, 0, -4), (19, 2, 14, 1, -10, -6), (20, 2, 14, 2, 10, -6), (21, 2, 15, 1, -4, -12),
  (22, 2, 16, 1, 4, -12),
  (23, 3, 17, 1, 0, -1), (24, 3, 11, 1, -3, -1), (25, 3, 11, 2, 3, -1), (26, 3, 12, 1, -6, -1), (27, 3, 12, 2, 6, -1),
  (28, 3, 13, 1, -9, -1), (29, 3, 14, 1, 9, -1), (30, 3, 14, 2, -12, -1), (31, 3, 16, 1, 12, -1), (32, 3, 15, 1, 0, -5),
  (33, 3, 2, 1, 0, -40),
  (34, 4, 6, 1, 0, -0.5), (35, 4, 7, 1, -1.2, -0.5), (36, 4, 7, 2, 1.2, -0.5), (37, 4, 8, 1, -2.4, -0.5), (38, 4, 8, 2, 2.4, -0.5),
  (39, 4, 5, 1, -3.6, -0.5), (40, 4, 5, 2, 3.6, -0.5), (41, 4, 4, 1, -10, -0.5), (42, 4, 4, 2, 10, -0.5), (43, 4, 3, 1, 0, -5),
  (44, 4, 18, 1, 0, -13),
  (45, 5, 11, 1, -3, -1), (46, 5, 11, 2, 3, -1), (47, 5, 9, 1, -1, -1), (48, 5, 9, 2, 1, -1), (49, 5, 12, 1, -4, -4),
  (50, 5, 12, 2, 4, -4), (51, 5, 13, 1, 0, -4), (52, 5, 14, 1, -10, -6), (53, 5, 14, 2, 10, -6), (54, 5, 16, 1, 0, -12),
  (55, 5, 15, 1, 0, -40),
  (56, 6, 6, 1, 0, -0.5), (57, 6, 7, 1, -1.2, -0.5), (58, 6, 7, 2, 1.2, -0.5), (59, 6, 8, 1, -2.4, -0.5), (60, 6, 8, 2, 2.4, -0.5),
  (61, 6, 5, 1, -3.6, -0.5), (62, 6, 5, 2, 3.6, -0.5), (63, 6, 3, 1, -1, -5), (64, 6, 2, 1, 1, -5), (65, 6, 1, 1, 0, -6.4),
  (66, 6, 17, 1, -1.5, -8.5),
  (67, 7, 11, 1, -3, -1), (68, 7, 11, 2, 3, -1), (69, 7, 9, 1, -1, -1), (70, 7, 9, 2, 1, -1), (71, 7, 12, 1, -4, -1),
  (72, 7, 12, 2, 4, -1), (73, 7, 13, 1, 0, -4), (74, 7, 14, 1, -6, -1), (75, 7, 14, 2, 6, -1), (76, 7, 15, 1, -2, -6),
  (77, 7, 16, 1, 2, -6);
INSERT INTO Playbook_Actions (ID, idPlaybook_Action_Arg1, idPlaybook_Action_Arg2, idPlaybook_Action_Step) VALUES
  (10, 6, 18, 2), (11, 6, 18, 1), (13, 9, 18, 2), (26, 11, 18, 2), (31, 18, 18, 2), (56, 18, 18, 2), (57, 18, 18, 2),
  (60, 24, 18, 2), (65, 24, 18, 1), (70, 18, 18, 2), (71, 18, 18, 2);
-- Each player's actions in order: the centre snaps (to the formation item the argument names)
-- and blocks, the QB hands off to the HB, who runs through gap 1; the defence rushes the carrier;
-- the kicker kicks off to the centre and the far player returns; the punter punts; the holder
-- holds and the kicker kicks; everyone else blocks (push straight) or rushes.
INSERT INTO Game_Player_Actions (idGame, idFormation_Item, idPlaybook_Actions, Argument1, Argument2, iOrder) VALUES
  (0, 23, 65, 'Center', '', 2), (0, 24, 31, '', '', 2), (0, 25, 31, '', '', 2), (0, 26, 31, '', '', 2),
  (0, 27, 31, '', '', 2), (0, 28, 31, '', '', 2), (0, 29, 31, '', '', 2), (0, 30, 31, '', '', 2), (0, 31, 31, '', '', 2),
  (0, 32, 31, '', '', 2), (0, 33, 60, 'Center', '', 2),
  (1, 1, 11, '7', '', 1), (1, 1, 26, 'Straight', '', 2), (1, 2, 26, 'Straight', '', 2), (1, 3, 26, 'Straight', '', 2),
  (1, 4, 26, 'Straight', '', 2), (1, 5, 26, 'Straight', '', 2), (1, 6, 26, 'Straight', '', 2), (1, 7, 10, '9', '', 2),
  (1, 8, 26, 'Straight', '', 2), (1, 9, 13, 'Gap_1', '', 2), (1, 10, 26, 'Straight', '', 2),
  (1, 11, 26, 'Straight', '', 2),
  (2, 12, 31, '', '', 2), (2, 13, 31, '', '', 2), (2, 14, 31, '', '', 2), (2, 15, 31, '', '', 2), (2, 16, 31, '', '', 2),
  (2, 17, 31, '', '', 2), (2, 18, 31, '', '', 2), (2, 19, 31, '', '', 2), (2, 20, 31, '', '', 2), (2, 21, 31, '', '', 2),
  (2, 22, 31, '', '', 2),
  (3, 34, 11, '44', '', 1), (3, 34, 31, '', '', 2), (3, 35, 31, '', '', 2), (3, 36, 31, '', '', 2), (3, 37, 31, '', '', 2),
  (3, 38, 31, '', '', 2), (3, 39, 31, '', '', 2), (3, 40, 31, '', '', 2), (3, 41, 31, '', '', 2), (3, 42, 31, '', '', 2),
  (3, 43, 31, '', '', 2), (3, 44, 56, '', '', 2),
  (4, 45, 57, '', '', 2), (4, 46, 57, '', '', 2), (4, 47, 57, '', '', 2), (4, 48, 57, '', '', 2), (4, 49, 57, '', '', 2),
  (4, 50, 57, '', '', 2), (4, 51, 57, '', '', 2), (4, 52, 57, '', '', 2), (4, 53, 57, '', '', 2), (4, 54, 57, '', '', 2),
  (4, 55, 60, 'Center', '', 2),
  (5, 56, 11, '65', '', 1), (5, 56, 26, 'Straight', '', 2), (5, 57, 26, 'Straight', '', 2), (5, 58, 26, 'Straight', '', 2),
  (5, 59, 26, 'Straight', '', 2), (5, 60, 26, 'Straight', '', 2), (5, 61, 26, 'Straight', '', 2),
  (5, 62, 26, 'Straight', '', 2), (5, 63, 26, 'Straight', '', 2), (5, 64, 26, 'Straight', '', 2), (5, 65, 70, '', '', 2),
  (5, 66, 71, '', '', 2),
  (6, 67, 31, '', '', 2), (6, 68, 31, '', '', 2), (6, 69, 31, '', '', 2), (6, 70, 31, '', '', 2), (6, 71, 31, '', '', 2),
  (6, 72, 31, '', '', 2), (6, 73, 31, '', '', 2), (6, 74, 31, '', '', 2), (6, 75, 31, '', '', 2), (6, 76, 31, '', '', 2),
  (6, 77, 31, '', '', 2);

-- Formulas: one per SimulationServer.Enums.Formulas value (the ID), the statements EditorFormula
-- compiles into the method of that formula's signature (they set result, a Single, from the
-- method's arguments). Characteristics read the player's matching attribute; contests compare
-- the same attribute on both sides; chances are percentages, distances yards, times seconds,
-- speeds factors; what the match only subtracts or adds (fatigue, boosts, fouls, injuries) is 0.
INSERT INTO Formulas (ID, FORMULA) VALUES
  (1, 'result = x + y;'), (2, 'result = player.Moral;'), (3, 'result = player.Agility;'), (4, 'result = player.Strenght;'),
  (5, 'result = player.Strenght;'), (6, 'result = player.Strenght;'), (7, 'result = speed;'), (8, 'result = player.Strenght;'),
  (9, 'result = player.Strenght;'), (10, 'result = player.Strenght;'), (11, 'result = speed;'),
  (12, 'result = player.Agility;'), (13, 'result = player.Agility;'), (14, 'result = player.Agility;'),
  (15, 'result = player.Agility;'), (16, 'result = player.Strenght;'), (17, 'result = player.Strenght;'),
  (18, 'result = player.Strenght;'), (19, 'result = player.Strenght;'), (20, 'result = player.Strenght;'),
  (21, 'result = player.Strenght;'), (22, 'result = player.Strenght;'), (23, 'result = player.Strenght;'),
  (24, 'result = speedAttack - speedDefense;'), (25, 'result = player.Agility;'), (26, 'result = 1 - angle / 180;'),
  (27, 'result = 0;'), (28, 'result = player.Hand;'), (29, 'result = player.Hand;'), (30, 'result = player.Hand;'),
  (31, 'result = player.Hand;'), (32, 'result = player.Hand;'), (33, 'result = player.Hand;'), (34, 'result = player.Hand;'),
  (35, 'result = player.Hand;'), (36, 'result = player.Hand;'), (37, 'result = player.Hand;'), (38, 'result = 0;'),
  (39, 'result = player.Intelligence;'), (40, 'result = 0;'), (41, 'result = player.Arm;'), (42, 'result = player.Arm;'),
  (43, 'result = player.Hand;'), (44, 'result = player.Hand;'), (45, 'result = 0;'), (46, 'result = player.Hand;'),
  (47, 'result = player.Hand;'), (48, 'result = 0;'), (49, 'result = player.Arm;'), (50, 'result = player.Arm;'),
  (51, 'result = player.Agility;'), (52, 'result = angle / 180;'), (53, 'result = 0;'), (54, 'result = player.Intelligence;'),
  (55, 'result = 0;'), (56, 'result = 0;'), (57, 'result = 0;'), (58, 'result = player.Intelligence;'),
  (59, 'result = player.Intelligence;'), (60, 'result = 0;'), (61, 'result = player.Agility;'), (62, 'result = 0;'),
  (63, 'result = player.Discipline;'), (64, 'result = 0;'), (65, 'result = 0;'), (66, 'result = 0;'),
  (67, 'result = player.Kick;'), (68, 'result = player.Kick;'), (69, 'result = player.Foot;'), (70, 'result = player.Foot / 4;'),
  (71, 'result = player.Kick;'), (72, 'result = player.Kick;'), (73, 'result = player.Foot;'), (74, 'result = player.Foot / 4;'),
  (75, 'result = player.Kick;'), (76, 'result = player.Kick;'), (77, 'result = player.Foot;'),
  (78, 'result = 100 - 100 * distance / distanceMax;'), (79, 'result = 0;'), (80, 'result = player.Hand;'), (81, 'result = 0;'),
  (82, 'result = 0;'), (83, 'result = 2;'), (84, 'result = player.Intelligence;'), (85, 'result = 0;'),
  (86, 'result = player.Discipline;'), (87, 'result = 0;'), (88, 'result = 0;'), (89, 'result = 0;'), (90, 'result = 0;'),
  (91, 'result = 0;'), (92, 'result = 0;'), (93, 'result = player.Intelligence;');
