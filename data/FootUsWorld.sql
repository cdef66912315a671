-- FootUsWorld.db: world 1's database, the world the common database's TableWorldAddress row 1
-- names: the static rows and world 1's. A new world starts from FootUsWorldStatic.db (MultiBase.AddWorld).
.read FootUsWorldStatic.sql

-- ToolTeam.GenerateTeams reads the world (its TypeContinent picks the cities).
INSERT INTO TableWorld (ID, Name, TypeTimeZone, TypeContinent) VALUES (1, 'World1', 0, 1);
-- The scheduler's TestConfig and CheckNewWorld read the first InfoCurrent row: day 0, hour 0
-- asks CheckNewWorld to create the world; the values are those MultiBase.AddWorld writes.
INSERT INTO InfoCurrent (ID, IdWorld, Season, Day, Hour, Date, Granularity, StartSeason, Stop, DelayMatch)
  VALUES (1, 1, 2014, 0, 0, '2014-01-01 00:00:00', 3600, 2014, 0, 0);
