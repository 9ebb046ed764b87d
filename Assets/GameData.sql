-- The bundled database that DBController copies to persistentDataPath/GameData.db on the first
-- launch (its DatabaseFile asset is this script run by SQLite into an empty file). Tables and
-- columns are the properties of the classes that sqlite-net maps onto them.
--
-- Ids (the kind is id / 1000000):
--   10000001 gold, 10000002 diamond, 10000003 energy   currencies (id % 10000: 1 gold, 3 energy)
--   11R0000S  stage S (1-6) of rank R (1 easy, 2 normal, 3 hard)
--   12R000LL  level LL (1-60) of rank R; stage S holds LL = 10(S-1)+1 .. 10S
--   13R0000S  fragment that opens stage 11R0000S (S 2-6), 3 of them
--   1400000N  drop items (items taken into a level)
--   15R000NN  daily challenge levels of rank R
-- A new save has stage 11100001 and level 12100001 open; the game server opens the rest.

-- The player's save: the code inserts the Player row and updates the others.
CREATE TABLE Player (ID varchar PRIMARY KEY, Energy integer, Gold integer, Diamond integer,
    Stars varchar, MaxStageID varchar, HelpStep integer, FullTime bigint);
CREATE TABLE Stage (ID integer PRIMARY KEY, Open integer, Stars integer, Socre integer, MaxLevelID integer);
CREATE TABLE Level (ID integer PRIMARY KEY, Open integer, Stars integer, Time integer, Sorce integer,
    FirstStar varchar);
CREATE TABLE Prompt (ID integer PRIMARY KEY, Num integer);

-- The templates, read once into LocalStaticData.
CREATE TABLE CurrencyTemplateData (ID integer PRIMARY KEY, CurrencyName varchar, Icon varchar, CountDown bigint);
CREATE TABLE PromptTemplateData (ID integer PRIMARY KEY, PromptName varchar, Text varchar, Icon varchar,
    Production varchar, Type integer);
CREATE TABLE StageTemplateData (ID integer PRIMARY KEY, StageName varchar, Stars integer, Rank integer,
    IsOpen varchar, DefaultLevelID integer, "Limit" integer);
CREATE TABLE LevelTemplateData (ID integer PRIMARY KEY, StageID integer, LevelName varchar, JsonName varchar,
    IsLock varchar, BestTime integer, BasicSocre integer, Stars integer, Rank integer, Energy integer,
    GoldID varchar, WinGold varchar, BasicGold varchar, Debris varchar, Debris_Num varchar, Drops varchar,
    Drops_Num varchar, JsonPath varchar, AllTime integer, OneStarTime integer, TwoStarTime integer,
    ThreeStarTime integer, Link integer, Angle integer, Distance integer, UserEnergy integer, WinType integer,
    WinCondition varchar, ColorType varchar, ColorWeight varchar, UseItem varchar, LevelType varchar);
CREATE TABLE DailyTemplateData (ID integer PRIMARY KEY, LevelName varchar, JsonName varchar, Rank integer,
    Weight integer, AwardID varchar, AwardNum varchar, JsonPath varchar, AllTime integer, OneStarTime integer,
    TwoStarTime integer, ThreeStarTime integer, Link integer, Angle integer, Distance integer,
    UserEnergy integer, WinType integer, WinCondition varchar, ColorType varchar, ColorWeight varchar,
    UseItem varchar);

-- CountDown: milliseconds for one point to come back (energy refills one every 10 minutes).
INSERT INTO CurrencyTemplateData VALUES
    (10000001, '金币', 'jinbi', 0),
    (10000002, '钻石', 'zuanshi', 0),
    (10000003, '体力', 'tili', 600000);

-- Place names stage S of every rank; RankSetting gives each rank its name, link size, clock and score.
CREATE TEMP TABLE Place (S integer, Name varchar);
INSERT INTO Place VALUES (1, '草原'), (2, '森林'), (3, '湖泊'), (4, '雪山'), (5, '沙漠'), (6, '火山');
CREATE TEMP TABLE RankSetting (Rank integer, Name varchar, Link integer, BasicSocre integer, AllTime integer,
    OneStarTime integer, TwoStarTime integer, ThreeStarTime integer, Angle integer);
INSERT INTO RankSetting VALUES
    (1, '简单', 3, 100, 180, 20, 60, 120, 20),
    (2, '普通', 3, 150, 150, 15, 50, 100, 25),
    (3, '困难', 4, 200, 150, 15, 50, 90, 30);

-- Production: the levels that drop the fragment ("0": none). Type 1: normal.
INSERT INTO PromptTemplateData
SELECT ID, Place || '碎片', '集齐3个开启' || Rank || '第' || S || '章', ID, (L + 3) || ',' || (L + 6) || ',' || (L + 9), 1
FROM (SELECT 13000000 + R.Rank * 100000 + P.S AS ID, 12000000 + R.Rank * 100000 + (P.S - 2) * 10 AS L,
             P.Name AS Place, R.Name AS Rank, P.S FROM RankSetting R, Place P WHERE P.S > 1);
INSERT INTO PromptTemplateData VALUES (14000001, '夹子', '放下后与任何颜色相连', '14000001', '0', 1);

-- IsOpen: "fragmentId,count" for the stages that open with fragments, "0" for the others (the
-- first stage of a rank opens when level 40 of the rank before it is won). Limit: levels that open
-- without the previous stage.
INSERT INTO StageTemplateData
SELECT 11000000 + R.Rank * 100000 + P.S, R.Name || ' ' || P.Name, 0, R.Rank,
    CASE WHEN P.S = 1 THEN '0' ELSE (13000000 + R.Rank * 100000 + P.S) || ',3' END,
    12000000 + R.Rank * 100000 + (P.S - 1) * 10 + 1, 10
FROM RankSetting R, Place P;

-- Levels: every stage has the same ten slots, and each rank its link size, clock and score.
-- Level files are Assets/Resources/Levels/<JsonName>.json: C<n> holds n colour pairs, F<n> n colour
-- pairs around frozen props. WinType 0 clears every cube; 1 meets WinCondition
-- ("colour,cubes:colour,cubes"). UseItem: the drop items taken in ("0": none). The 3rd, 6th and
-- 9th level of stages 1-5 drop a fragment of the next stage (Debris, Debris_Num "min,max,chance").
-- Star times are seconds left on the clock: 3 stars above ThreeStarTime - 1, 2 above TwoStarTime - 1.
CREATE TEMP TABLE Slot (N integer, JsonName varchar, WinType integer, WinCondition varchar, UseItem varchar);
INSERT INTO Slot VALUES
    (1, 'C2', 0, '0', '0'), (2, 'C3', 0, '0', '0'), (3, 'C4', 0, '0', '0'), (4, 'F3', 0, '0', '0'),
    (5, 'C3', 1, '0,2:1,2', '0'), (6, 'C6', 0, '0', '0'), (7, 'C4', 0, '0', '14000001'),
    (8, 'F4', 0, '0', '0'), (9, 'C6', 1, '2,2:3,2:4,2', '0'), (10, 'F4', 0, '0', '14000001');

INSERT INTO LevelTemplateData
SELECT L.ID, L.StageID, R.Name || ' ' || L.S || '-' || Slot.N, Slot.JsonName,
    -- IsLock: what a win unlocks: the next level, after a stage's last the next stage, after
    -- level 40 the next rank's first stage.
    CASE WHEN Slot.N < 10 THEN L.ID + 1 WHEN L.S = 4 AND L.Rank < 3 THEN 11000001 + (L.Rank + 1) * 100000
         WHEN L.S < 6 THEN L.StageID + 1 ELSE 0 END,
    0, R.BasicSocre, 0, L.Rank, 1, '10000001', '10,20,30', '5,10,15',
    CASE WHEN Slot.N IN (3, 6, 9) AND L.S < 6 THEN 13000000 + L.Rank * 100000 + L.S + 1 ELSE '0' END,
    CASE WHEN Slot.N IN (3, 6, 9) AND L.S < 6 THEN '1,1,10000' ELSE '0' END,
    '0', '0', 'Levels/', R.AllTime, R.OneStarTime, R.TwoStarTime, R.ThreeStarTime, R.Link, R.Angle, 60, 1,
    Slot.WinType, Slot.WinCondition, '0', '0', Slot.UseItem, '1'
FROM (SELECT 12000000 + Rank * 100000 + (S - 1) * 10 + N AS ID, 11000000 + Rank * 100000 + S AS StageID,
             Rank, S, N
      FROM RankSetting, Place, Slot) L
JOIN RankSetting R ON R.Rank = L.Rank
JOIN Slot ON Slot.N = L.N;

-- The tutorial levels 12100001, 12100002 and 12100015 (CyanLevelEditor.Calculate, TopUI) clear
-- two or three colour pairs.
UPDATE LevelTemplateData SET JsonName = 'C2', WinType = 0, WinCondition = '0' WHERE ID = 12100015;

-- Daily levels: Daily draws 0-10000 and takes the first of its rank whose Weight reaches the draw,
-- so Weight rises to 10000 within a rank. In daily mode WinType 1 clears every cube.
INSERT INTO DailyTemplateData VALUES
    (15100001, '每日 简单 1', 'C3', 1, 5000, '10000001', '50', 'Levels/', 120, 10, 40, 80, 3, 20, 60, 1, 1, '0', '0', '0', '0'),
    (15100002, '每日 简单 2', 'C4', 1, 10000, '10000001', '50', 'Levels/', 120, 10, 40, 80, 3, 20, 60, 1, 1, '0', '0', '0', '0'),
    (15200001, '每日 普通 1', 'F3', 2, 5000, '10000001', '80', 'Levels/', 120, 10, 40, 70, 3, 25, 60, 1, 1, '0', '0', '0', '0'),
    (15200002, '每日 普通 2', 'C6', 2, 10000, '10000001', '80', 'Levels/', 150, 10, 50, 90, 3, 25, 60, 1, 1, '0', '0', '0', '0'),
    (15300001, '每日 困难 1', 'F4', 3, 6000, '10000001', '100', 'Levels/', 150, 10, 50, 80, 4, 30, 60, 1, 1, '0', '0', '0', '0'),
    (15300002, '每日 困难 2', 'C6', 3, 10000, '10000001', '100', 'Levels/', 150, 10, 50, 80, 4, 30, 60, 1, 1, '0', '0', '0', '0');

-- The save's rows, one for each template row.
INSERT INTO Stage SELECT ID, ID = 11100001, 0, 0, 0 FROM StageTemplateData;
INSERT INTO Level SELECT ID, ID = 12100001, 0, 0, 0, '0,0,0' FROM LevelTemplateData;
INSERT INTO Prompt SELECT ID, 0 FROM PromptTemplateData;
