-- The game's shipped config data. The tables are created from the entity classes (one per
-- DAO) when game.db is made on the first run; this script fills them.

INSERT INTO GeneralConfig (Key, Value) VALUES
  ('GachaOrb', 10),
  ('GachaGem', 50),
  ('GachaPieceCount', 5),
  ('MaximumEnergyCount', 5),
  ('EnergyRefillTime', 600),
  ('EnergyRefillGem', 20),
  ('FreeRetryCooldown', 300),
  ('RetryBonusAmount', 0.5),
  ('RetryBonusWaveCount', 3),
  ('PowerStoneMaxLevel', 8),
  ('PowerStoneInitialCost', 100),
  ('PowerStoneIncrementalCost', 50),
  ('PowerStoneMultiplier', 1.1),
  ('RemoveTowerMin', 1),
  ('RemoveTowerMax', 2),
  ('RemoveTowerAdvMin', 2),
  ('RemoveTowerAdvMax', 3),
  ('TowerSlotCount', 6);

INSERT INTO InitialConfig (InitialCoin, InitialGem, InitialOrb) VALUES
  (500, 50, 30);

INSERT INTO Map (MapId, MapGroupId, MapType, MapLevel, UnlockType, UnlockMapId, NeedEnergy, BossEnemyId, RewardTowerId) VALUES
  (1, 1, 'Normal', 'Normal', 'Map', 0, 0, 5, 0),
  (2, 1, 'Normal', 'Hard', 'Map', 1, 0, 5, 0),
  (3, 2, 'Insane', 'Normal', 'Map', 1, 0, 3, 3),
  (4, 2, 'Insane', 'Hard', 'Map', 3, 0, 3, 6),
  (5, 3, 'Element', 'Normal', 'Map', 1, 1, 4, 0),
  (6, 3, 'Element', 'Hard', 'Map', 5, 1, 4, 0),
  (7, 4, 'MasterChallenge', 'Normal', 'TowerCount', 3, 1, 5, 0),
  (8, 4, 'MasterChallenge', 'Hard', 'TowerCount', 6, 1, 5, 0);

INSERT INTO Enemy (EnemyId, EnemyType, "Order", Speed, Attack, AttackSpeed) VALUES
  (1, 'Normal', 1, 40.0, 5, 1.0),
  (2, 'Normal', 2, 60.0, 4, 1.0),
  (3, 'Normal', 3, 30.0, 12, 0.5),
  (4, 'Normal', 4, 35.0, 6, 1.0),
  (5, 'Boss', 5, 25.0, 20, 0.5),
  (6, 'Normal', 6, 50.0, 3, 1.0),
  (7, 'Knome', 7, 50.0, 2, 1.0);

-- Enemy 3 breaks rocks; enemies 4 and 5 aim their skills at towers.
INSERT INTO EnemySkill (EnemyId, EnemySkillType, Amount, Duration, Cooldown) VALUES
  (3, 'DestroysVerticalRock', 0, 0, 8.0),
  (4, 'FreezeTower', 0, 3.0, 6.0),
  (5, 'StunTower', 0, 2.0, 8.0);

INSERT INTO EnemyWave (MapId, Wave, EnemyId, EnemyType, Count, Health, SummonerId, CoinDropAmount, OrbDropChance, OrbDropAmount, GemDropChance, EvoGemDropChance, PowerStoneDrop) VALUES
  (1, 1, 1, 'Normal', 3, 20, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 2, 1, 'Normal', 4, 40, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 3, 1, 'Normal', 4, 60, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 3, 2, 'Normal', 2, 45, 0, 6, 0.1, 1, 0.02, 0, 0),
  (1, 4, 1, 'Normal', 5, 80, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 4, 3, 'Hero', 1, 240, 0, 20, 0.3, 2, 0.05, 0, 0),
  (1, 5, 1, 'Normal', 5, 100, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 5, 4, 'Special', 1, 250, 0, 25, 0.3, 2, 0.05, 0, 0),
  (1, 6, 1, 'Normal', 6, 120, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 6, 2, 'Normal', 2, 90, 0, 6, 0.1, 1, 0.02, 0, 0),
  (1, 7, 1, 'Normal', 6, 140, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 8, 1, 'Normal', 7, 160, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 8, 3, 'Hero', 1, 480, 0, 20, 0.3, 2, 0.05, 0, 0),
  (1, 9, 1, 'Normal', 7, 180, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 9, 2, 'Normal', 2, 135, 0, 6, 0.1, 1, 0.02, 0, 0),
  (1, 10, 1, 'Normal', 8, 200, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 10, 4, 'Special', 1, 500, 0, 25, 0.3, 2, 0.05, 0, 0),
  (1, 11, 1, 'Normal', 8, 220, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 12, 1, 'Normal', 9, 240, 0, 5, 0.1, 1, 0.02, 0, 0),
  (1, 12, 2, 'Normal', 2, 180, 0, 6, 0.1, 1, 0.02, 0, 0),
  (1, 12, 3, 'Hero', 1, 720, 0, 20, 0.3, 2, 0.05, 0, 0),
  (1, 12, 5, 'Hero', 1, 1800, 0, 100, 1.0, 5, 0.5, 0, 0),
  (1, 12, 6, 'Summon', 2, 120, 5, 2, 0, 0, 0, 0, 0),
  (2, 1, 1, 'Normal', 3, 60, 0, 5, 0.1, 1, 0.02, 0, 0),
  (2, 2, 1, 'Normal', 4, 120, 0, 5, 0.1, 1, 0.02, 0, 0),
  (2, 3, 1, 'Normal', 4, 180, 0, 5, 0.1, 1, 0.02, 0, 0),
  (2, 3, 2, 'Normal', 2, 135, 0, 6, 0.1, 1, 0.02, 0, 0),
  (2, 3, 5, 'Hero', 1, 1350, 0, 100, 1.0, 5, 0.5, 0, 0),
  (2, 3, 6, 'Summon', 2, 90, 5, 2, 0, 0, 0, 0, 0),
  (3, 1, 1, 'Normal', 3, 40, 0, 5, 0.1, 1, 0.02, 0, 0),
  (3, 2, 1, 'Normal', 4, 80, 0, 5, 0.1, 1, 0.02, 0, 0),
  (3, 3, 1, 'Normal', 4, 120, 0, 5, 0.1, 1, 0.02, 0, 0),
  (3, 3, 2, 'Normal', 2, 90, 0, 6, 0.1, 1, 0.02, 0, 0),
  (3, 3, 5, 'Hero', 1, 900, 0, 100, 1.0, 5, 0.5, 0, 0),
  (3, 3, 6, 'Summon', 2, 60, 5, 2, 0, 0, 0, 0, 0),
  (4, 1, 1, 'Normal', 3, 100, 0, 5, 0.1, 1, 0.02, 0, 0),
  (4, 2, 1, 'Normal', 4, 200, 0, 5, 0.1, 1, 0.02, 0, 0),
  (4, 3, 1, 'Normal', 4, 300, 0, 5, 0.1, 1, 0.02, 0, 0),
  (4, 3, 2, 'Normal', 2, 225, 0, 6, 0.1, 1, 0.02, 0, 0),
  (4, 3, 5, 'Hero', 1, 2250, 0, 100, 1.0, 5, 0.5, 0, 0),
  (4, 3, 6, 'Summon', 2, 150, 5, 2, 0, 0, 0, 0, 0),
  (5, 1, 1, 'Normal', 4, 40, 0, 5, 0.1, 1, 0.02, 0, 2),
  (5, 1, 4, 'Special', 1, 100, 0, 20, 0.2, 1, 0.05, 0, 5),
  (5, 2, 1, 'Normal', 4, 80, 0, 5, 0.1, 1, 0.02, 0, 2),
  (5, 2, 4, 'Special', 1, 200, 0, 20, 0.2, 1, 0.05, 0, 5),
  (5, 3, 1, 'Normal', 4, 120, 0, 5, 0.1, 1, 0.02, 0, 2),
  (5, 3, 4, 'Special', 1, 300, 0, 20, 0.2, 1, 0.05, 0, 5),
  (6, 1, 1, 'Normal', 4, 40, 0, 5, 0.1, 1, 0.02, 0, 2),
  (6, 1, 4, 'Special', 1, 100, 0, 20, 0.2, 1, 0.05, 0, 5),
  (6, 2, 1, 'Normal', 4, 80, 0, 5, 0.1, 1, 0.02, 0, 2),
  (6, 2, 4, 'Special', 1, 200, 0, 20, 0.2, 1, 0.05, 0, 5),
  (6, 3, 1, 'Normal', 4, 120, 0, 5, 0.1, 1, 0.02, 0, 2),
  (6, 3, 4, 'Special', 1, 300, 0, 20, 0.2, 1, 0.05, 0, 5),
  (7, 1, 1, 'Normal', 4, 30, 0, 3, 0, 0, 0, 0.2, 0),
  (7, 1, 3, 'Hero', 1, 80, 0, 10, 0, 0, 0, 0.5, 0),
  (7, 2, 1, 'Normal', 4, 60, 0, 3, 0, 0, 0, 0.2, 0),
  (7, 2, 3, 'Hero', 1, 160, 0, 10, 0, 0, 0, 0.5, 0),
  (7, 3, 1, 'Normal', 4, 90, 0, 3, 0, 0, 0, 0.2, 0),
  (7, 3, 3, 'Hero', 1, 240, 0, 10, 0, 0, 0, 0.5, 0),
  (8, 1, 1, 'Normal', 4, 30, 0, 3, 0, 0, 0, 0.2, 0),
  (8, 1, 3, 'Hero', 1, 80, 0, 10, 0, 0, 0, 0.5, 0),
  (8, 2, 1, 'Normal', 4, 60, 0, 3, 0, 0, 0, 0.2, 0),
  (8, 2, 3, 'Hero', 1, 160, 0, 10, 0, 0, 0, 0.5, 0),
  (8, 3, 1, 'Normal', 4, 90, 0, 3, 0, 0, 0, 0.2, 0),
  (8, 3, 3, 'Hero', 1, 240, 0, 10, 0, 0, 0, 0.5, 0);

-- The event's knome, on any map and wave while an event runs; caught, it brings the event's ultra stones.
INSERT INTO EnemyWave (MapId, Wave, EnemyId, EnemyType, Count, Health, SummonerId, CoinDropAmount, OrbDropChance, OrbDropAmount, GemDropChance, EvoGemDropChance, PowerStoneDrop, UltraStoneDrop) VALUES
  (0, 0, 7, 'Knome', 1, 30, 0, 0, 0, 0, 0, 0, 0, 3);

INSERT INTO WaveConfig (MapId, Wave, SalesmanAppear, FirstClearEarnOrb) VALUES
  (1, 1, 0, 5),
  (1, 2, 0, 5),
  (1, 3, 0, 5),
  (1, 4, 0, 5),
  (1, 5, 1, 5),
  (1, 6, 0, 5),
  (1, 7, 0, 5),
  (1, 8, 0, 5),
  (1, 9, 1, 5),
  (1, 10, 0, 5),
  (1, 11, 0, 5),
  (1, 12, 0, 5),
  (2, 1, 0, 10),
  (2, 2, 0, 10),
  (2, 3, 0, 10),
  (3, 1, 0, 10),
  (3, 2, 0, 10),
  (3, 3, 0, 10),
  (4, 1, 0, 10),
  (4, 2, 0, 10),
  (4, 3, 0, 10),
  (5, 1, 0, 10),
  (5, 2, 0, 10),
  (5, 3, 0, 10),
  (6, 1, 0, 10),
  (6, 2, 0, 10),
  (6, 3, 0, 10),
  (7, 1, 0, 10),
  (7, 2, 0, 10),
  (7, 3, 0, 10),
  (8, 1, 0, 10),
  (8, 2, 0, 10),
  (8, 3, 0, 10);

-- Master challenge: what the player picks before each wave.
INSERT INTO WavePowerups (MapId, Wave, Powerup, WaveReward, BanList) VALUES
  (7, 1, 'Tower', 1, '7'),
  (8, 1, 'Tower', 1, '7'),
  (7, 2, 'VideoBonus', 2, ''),
  (8, 2, 'VideoBonus', 2, ''),
  (7, 3, 'Bonus', 3, ''),
  (8, 3, 'Bonus', 3, '');

-- The first retry is paid with an ad.
INSERT INTO RetryConfig (RetryCount, GemCost) VALUES
  (0, 0),
  (1, 10),
  (2, 20),
  (3, 40);

INSERT INTO Obstacle (Slot, Health) VALUES
  (1, 100),
  (2, 150),
  (3, 200);

INSERT INTO RankConfig (Mode, Ranking, ScoreMin, RewardPowerStone) VALUES
  ('Normal', 'S', 20000, 50),
  ('Normal', 'A', 8000, 30),
  ('Normal', 'B', 2000, 10),
  ('Normal', 'C', 1, 5),
  ('Hard', 'S', 40000, 100),
  ('Hard', 'A', 16000, 60),
  ('Hard', 'B', 4000, 20),
  ('Hard', 'C', 1, 10);

INSERT INTO Achievement (AchievementId, AchievementType, Amount, RewardCurrencyType, RewardAmount) VALUES
  (1, 'CompleteWave', 5, 'Gem', 5),
  (2, 'WatchVideo', 3, 'Orb', 10);

INSERT INTO Bonus (BonusId, BonusType, BaseAmount, Factor, Weight, WaveCount, EventOnly) VALUES
  (1, 'Coin', 100, 0.1, 3, 0, 0),
  (2, 'Orb', 5, 0, 2, 0, 0),
  (3, 'Gem', 3, 0, 1, 0, 0),
  (4, 'DamageBuff', 0.5, 0, 2, 3, 0),
  (5, 'EarnCoinBuff', 1, 0, 2, 3, 0),
  (6, 'Stone', 5, 0, 1, 0, 1);

INSERT INTO SalesmanOffer (SalesmanOfferId, OfferType, Weight, EventOnly, MinCoinCost, MaxCoinCost, CoinConversionRate) VALUES
  (1, 'Gem', 1, 0, 100, 5000, 100),
  (2, 'Orb', 2, 0, 50, 2000, 20),
  (3, 'Stone', 1, 1, 100, 3000, 50);

INSERT INTO Event (EventId, TowerId) VALUES
  (1, 7);

-- RateType is the EventId: the chance that the event's knome joins a wave of the map.
INSERT INTO UltraEnemyRate (RateType, MapId, Rate) VALUES
  (1, 1, 0.05),
  (1, 3, 0.1);

INSERT INTO FriendInvite (InviteAmount, RewardGem) VALUES
  (1, 10),
  (3, 30),
  (5, 50);

INSERT INTO Tower (TowerId, TowerGroup, EvolutionLevel, EvolutionStoneRequire, TowerType, Rarity, Element, GrowthType, GachaLevelBonusType, IgnorePowerStone, Range) VALUES
  (1, 1, 1, 0, 'Attack', 'Common', 'Fire', 'Normal', 'Skill', 0, 300.0),
  (2, 1, 2, 10, 'Attack', 'Common', 'Fire', 'Normal', 'Skill', 0, 320.0),
  (3, 3, 1, 0, 'Attack', 'Rare', 'Ice', 'Normal', 'SkillDuration', 0, 280.0),
  (4, 4, 1, 0, 'Buff', 'Common', 'None', 'Buff', 'Skill', 1, 0.0),
  (5, 5, 1, 0, 'AttBuff', 'Rare', 'None', 'Buff', 'Skill', 1, 250.0),
  (6, 6, 1, 0, 'Attack', 'Epic', 'Lightning', 'Normal', 'Skill', 0, 350.0),
  (7, 7, 1, 0, 'Attack', 'Ultra', 'Fire', 'Normal', 'Skill', 0, 400.0);

-- The cost of a level is paid to reach it; level 1 is free.
INSERT INTO TowerUpgrade (GrowthType, Level, UpgradeCurrencyType, UpgradeCurrencyAmount, MasterCoinAmount, Attack, Speed, CriticalChance, Buff) VALUES
  ('Normal', 1, 'Coin', 0, 0, 20, 1.0, 0.1, 0),
  ('Normal', 2, 'Coin', 200, 40, 28, 1.1, 0.1, 0),
  ('Normal', 3, 'Coin', 300, 60, 36, 1.2, 0.1, 0),
  ('Normal', 4, 'Coin', 400, 80, 44, 1.3, 0.1, 0),
  ('Normal', 5, 'Coin', 500, 100, 52, 1.4, 0.1, 0),
  ('Buff', 1, 'Coin', 0, 0, 5, 1.0, 0.05, 0.1),
  ('Buff', 2, 'Coin', 300, 60, 10, 1.0, 0.05, 0.2),
  ('Buff', 3, 'Coin', 450, 90, 15, 1.0, 0.05, 0.3);

-- The buffs of towers 4 and 5 hold while the tower stands; a skill speed of 0 would read as missing data.
INSERT INTO TowerSkill (TowerId, TowerSkillType, AttackMultiplier, Amount, Duration, Speed) VALUES
  (1, 'Burn', 0.5, 0.1, 2.0, 0.2),
  (2, 'Burn', 0.8, 0.15, 3.0, 0.25),
  (3, 'Slow', 1.5, 0.3, 2.0, 0.2),
  (4, 'AdjacentSpeedBuff', 0, 0.1, 0, 1.0),
  (5, 'AdjacentAttackBuff', 0.2, 0, 0, 1.0),
  (6, 'ChainLightning', 2.0, 0, 0, 0.1),
  (7, 'Burn', 1.0, 0.2, 3.0, 0.3);

-- PieceCount: pieces to reach the level; the first level makes the tower owned.
INSERT INTO TowerGachaLevel (Rarity, GachaLevel, PieceCount, NormalMultiplier, SkillMultiplier) VALUES
  ('Common', 1, 5, 1.0, 1.0),
  ('Common', 2, 10, 1.1, 1.2),
  ('Common', 3, 20, 1.2, 1.4),
  ('Rare', 1, 5, 1.0, 1.0),
  ('Rare', 2, 10, 1.1, 1.2),
  ('Rare', 3, 20, 1.2, 1.4),
  ('Epic', 1, 5, 1.0, 1.0),
  ('Epic', 2, 10, 1.1, 1.2),
  ('Epic', 3, 20, 1.2, 1.4),
  ('Ultra', 1, 5, 1.0, 1.0),
  ('Ultra', 2, 10, 1.1, 1.2),
  ('Ultra', 3, 20, 1.2, 1.4);

-- The first pulls are fixed, so a new player gets an attack tower and a buff tower.
INSERT INTO TowerGachaSequence (Sequence, TowerId, PieceCount) VALUES
  (1, 1, 5),
  (2, 4, 5);

INSERT INTO PlayerSkill (PlayerSkillId, Icon, UnlockWave) VALUES
  (2, 'icon_skill_fire', 0),
  (3, 'icon_skill_coin_sleep', 0),
  (4, 'icon_skill_ice', 0),
  (5, 'icon_skill_meteor', 0),
  (6, 'icon_skill_lightning', 0),
  (7, 'icon_skill_heal', 0),
  (8, 'icon_skill_elemental', 5),
  (10, 'icon_skill_gatling', 8),
  (12, 'icon_skill_static', 0),
  (13, 'icon_skill_freeze', 0),
  (17, 'icon_skill_gem', 0),
  (23, 'icon_skill_fire_count', 0),
  (24, 'icon_skill_ice_count', 0),
  (25, 'icon_skill_lightning_count', 0),
  (26, 'icon_skill_master_coin', 0),
  (27, 'icon_skill_master_damage', 0),
  (28, 'icon_skill_evo_gem', 0),
  (29, 'icon_skill_sin_time', 0);

-- The cost of a level is paid to reach it. Skills 23 to 29 belong to the master challenge.
INSERT INTO PlayerSkillUpgrade (PlayerSkillId, Level, UpgradeCurrencyType, UpgradeCurrencyAmount, Amount, Duration, CooldownTime) VALUES
  (2, 1, 'Coin', 200, 0.1, 0, 0),
  (2, 2, 'Coin', 400, 0.2, 0, 0),
  (4, 1, 'Coin', 200, 0.1, 0, 0),
  (4, 2, 'Coin', 400, 0.2, 0, 0),
  (6, 1, 'Coin', 200, 0.1, 0, 0),
  (6, 2, 'Coin', 400, 0.2, 0, 0),
  (3, 1, 'Gem', 100, 2, 0, 0),
  (5, 1, 'Gem', 10, 50, 3, 20),
  (5, 2, 'Gem', 20, 80, 3, 18),
  (7, 1, 'Coin', 100, 20, 0, 30),
  (7, 2, 'Coin', 200, 40, 0, 25),
  (8, 1, 'Coin', 500, 0.15, 0, 0),
  (10, 1, 'Coin', 800, 0.2, 0, 0),
  (12, 1, 'Gem', 200, 1, 0, 0),
  (13, 1, 'Coin', 300, 2, 4, 30),
  (17, 1, 'Gem', 50, 2, 0, 0),
  (23, 1, 'MasterCoin', 0, 1, 0, 0),
  (23, 2, 'MasterCoin', 30, 2, 0, 0),
  (23, 3, 'MasterCoin', 60, 3, 0, 0),
  (24, 1, 'MasterCoin', 0, 1, 0, 0),
  (24, 2, 'MasterCoin', 30, 2, 0, 0),
  (25, 1, 'MasterCoin', 20, 1, 0, 0),
  (25, 2, 'MasterCoin', 40, 2, 0, 0),
  (26, 1, 'MasterCoin', 20, 2, 0, 0),
  (26, 2, 'MasterCoin', 40, 4, 0, 0),
  (27, 1, 'MasterCoin', 20, 0.1, 0, 0),
  (27, 2, 'MasterCoin', 40, 0.25, 0, 0),
  (28, 1, 'MasterCoin', 30, 0.2, 0, 0),
  (28, 2, 'MasterCoin', 60, 0.5, 0, 0),
  (29, 1, 'MasterCoin', 50, 1, 0, 0),
  (29, 2, 'MasterCoin', 80, 1, 0, 0);

INSERT INTO StoreProduct (StoreProductId, Sku, ProductType, Amount, PurchaseCost, EventId, Duration, RewardGem, RewardOrb, RewardPowerStone, RewardTowerId, RewardTowerPiece) VALUES
  (301, 'mtd.bundle.starter', 'Bundle', 0, 0.99, 0, 259200, 100, 50, 0, 3, 5),
  (302, 'mtd.bundle.value', 'Bundle', 0, 4.99, 0, 86400, 500, 0, 0, 0, 0),
  (303, 'mtd.bundle.mega', 'Bundle', 0, 9.99, 0, 86400, 1200, 0, 100, 0, 0),
  (304, 'mtd.bundle.seller', 'SellerBundle', 0, 2.99, 0, 0, 50, 0, 0, 0, 0),
  (305, 'mtd.package.orb', 'PackageBundle', 0, 1.99, 0, 0, 0, 100, 0, 0, 0),
  (306, 'mtd.package.gem', 'PackageBundle', 0, 1.99, 0, 0, 200, 0, 0, 0, 0),
  (401, 'mtd.speed', 'GameSpeed', 0, 1.99, 0, 0, 0, 0, 0, 0, 0),
  (501, 'mtd.gem.100', 'Gem', 100, 0.99, 0, 0, 0, 0, 0, 0, 0),
  (502, 'mtd.gem.550', 'Gem', 550, 4.99, 0, 0, 0, 0, 0, 0, 0),
  (503, 'mtd.coin.5000', 'Coin', 5000, 0.99, 0, 0, 0, 0, 0, 0, 0),
  (504, 'mtd.orb.100', 'Orb', 100, 0.99, 0, 0, 0, 0, 0, 0, 0),
  (505, 'mtd.powerstone.200', 'PowerStone', 200, 1.99, 0, 0, 0, 0, 0, 0, 0),
  (506, 'mtd.evogem.20', 'EvoGem', 20, 1.99, 0, 0, 0, 0, 0, 0, 0),
  (507, 'mtd.stone.10', 'Stone', 10, 0.99, 1, 0, 0, 0, 0, 0, 0);

-- Tutorials in play order; each starts at its wave once the ones before it are finished.
INSERT INTO Tutorial (TutorialName, Sequence, Wave) VALUES
  ('Wave1OrbButton', 1, 1),
  ('Wave1LikeBubble', 2, 1),
  ('Wave2Bubble', 3, 2),
  ('Wave2ExclamationBubble', 4, 2),
  ('Wave2SkillCast', 5, 2),
  ('Wave3Bubble', 6, 3),
  ('Wave3OrbButton', 7, 3),
  ('Wave3LikeBubble', 8, 3),
  ('UpgradeSkillCoinBubble', 9, 11);

INSERT INTO UIText (UITextName, TextEN, TextFR) VALUES
  ('BundlePurchaseSuccessText', 'Purchase complete!', 'Achat terminé !'),
  ('ChooseYourMonsterText', 'Choose your monster', 'Choisissez votre monstre'),
  ('ChooseYourPowerUpText', 'Choose your power-up', 'Choisissez votre bonus'),
  ('CoinBonusText', 'Coins x{0}', 'Pièces x{0}'),
  ('ComingSoonText', 'Coming soon', 'Bientôt'),
  ('DamageBonusText', 'Damage +{0}%', 'Dégâts +{0}%'),
  ('FBSaveFoundText', 'Progress found on Facebook: wave {0}.', 'Progression trouvée sur Facebook : vague {0}.'),
  ('HardText', 'Hard', 'Difficile'),
  ('LanguageText', 'Language: English', 'Langue : Français'),
  ('NormalText', 'Normal', 'Normal'),
  ('OwnedMonsterText', 'Own [AMOUNT] monsters', 'Possédez [AMOUNT] monstres'),
  ('PlayerSkillRefundCurrencyText', 'Skills were reset. Refunded {0} coins and {1} gems.', 'Compétences réinitialisées. Remboursé : {0} pièces et {1} gemmes.'),
  ('PurchaseFailText', 'Purchase failed.', 'Échec de l''achat.'),
  ('SelectMapEvilDesc', 'Deal the most damage you can.', 'Infligez un maximum de dégâts.'),
  ('SelectMapMasterDesc', 'Build your army wave by wave.', 'Construisez votre armée vague après vague.'),
  ('SelectMapMasterTitleText', 'Master Challenge', 'Défi du maître'),
  ('SelectMapPanelText2', 'Insane', 'Démentiel'),
  ('SelectMapPanelText3', 'Beat it to win a tower', 'Gagnez une tour'),
  ('SelectMapPanelText6', 'Element Challenge', 'Défi élémentaire'),
  ('SkillTitleText', 'Skill: {0}', 'Compétence : {0}'),
  ('UpgradeSkillCoinBubbleText', 'Spend coins to upgrade your skills.', 'Dépensez des pièces pour améliorer vos compétences.'),
  ('Wave1LikeBubbleText', 'Your towers are ready. Let''s fight!', 'Vos tours sont prêtes. Au combat !'),
  ('Wave1OrbButtonText', 'This button summons towers with your orbs.', 'Ce bouton invoque des tours avec vos orbes.'),
  ('Wave2BubbleText', 'Well done! More enemies are coming.', 'Bravo ! D''autres ennemis arrivent.'),
  ('Wave2ExclamationBubbleText', 'Watch out! A strong enemy is here.', 'Attention ! Un ennemi puissant arrive.'),
  ('Wave2SkillCastText', 'Cast your skill to stop it!', 'Lancez votre compétence pour l''arrêter !'),
  ('Wave3BubbleText', 'Great! Your army grows with every wave.', 'Super ! Votre armée grandit à chaque vague.'),
  ('Wave3LikeBubbleText', 'You''re ready. Good luck!', 'Vous êtes prêt. Bonne chance !'),
  ('Wave3OrbButtonText', 'Summon more towers with your orbs.', 'Invoquez plus de tours avec vos orbes.');

INSERT INTO OtherText (OtherTextType, ReferenceId, TextEN) VALUES
  ('PlayerSkillName', 2, 'Fire Mastery'),
  ('PlayerSkillDescription', 2, 'Fire towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 3, 'Coin Sleep'),
  ('PlayerSkillDescription', 3, 'Enemies drop double coins.'),
  ('PlayerSkillName', 4, 'Ice Mastery'),
  ('PlayerSkillDescription', 4, 'Ice towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 5, 'Meteor'),
  ('PlayerSkillDescription', 5, 'A meteor deals [AMOUNT] damage every [COOLDOWN]s.'),
  ('PlayerSkillName', 6, 'Lightning Mastery'),
  ('PlayerSkillDescription', 6, 'Lightning towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 7, 'Heal'),
  ('PlayerSkillDescription', 7, 'Restores [AMOUNT] health every [COOLDOWN]s.'),
  ('PlayerSkillName', 8, 'Elemental Mastery'),
  ('PlayerSkillDescription', 8, 'All towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 10, 'Gatling'),
  ('PlayerSkillDescription', 10, 'All towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 12, 'Static Power'),
  ('PlayerSkillDescription', 12, 'Tower attack is doubled.'),
  ('PlayerSkillName', 13, 'Freeze'),
  ('PlayerSkillDescription', 13, 'Freezes enemies for [DURATION]s every [COOLDOWN]s.'),
  ('PlayerSkillName', 17, 'Gem Finder'),
  ('PlayerSkillDescription', 17, 'Enemies drop [AMOUNT] gems.'),
  ('PlayerSkillName', 23, 'Fire Count'),
  ('PlayerSkillDescription', 23, '[AMOUNT] fire shots.'),
  ('PlayerSkillName', 24, 'Ice Count'),
  ('PlayerSkillDescription', 24, '[AMOUNT] ice shots.'),
  ('PlayerSkillName', 25, 'Lightning Count'),
  ('PlayerSkillDescription', 25, '[AMOUNT] lightning shots.'),
  ('PlayerSkillName', 26, 'Coin Drop'),
  ('PlayerSkillDescription', 26, 'Each enemy drops [AMOUNT] more master coins.'),
  ('PlayerSkillName', 27, 'Master Damage'),
  ('PlayerSkillDescription', 27, 'Towers deal [AMOUNT_PERCENTAGE]% more damage.'),
  ('PlayerSkillName', 28, 'Winner Bonus'),
  ('PlayerSkillDescription', 28, 'Earn [AMOUNT_PERCENTAGE]% more evolution gems.'),
  ('PlayerSkillName', 29, 'Force Field'),
  ('PlayerSkillDescription', 29, 'Restores every force field.'),
  ('SalesmanOfferDialog', 1, 'Trade your coins for gems!'),
  ('SalesmanOfferDescription', 1, 'Gems for coins'),
  ('SalesmanOfferDialog', 2, 'Orbs, fresh orbs!'),
  ('SalesmanOfferDescription', 2, 'Orbs for coins'),
  ('SalesmanOfferDialog', 3, 'Event stones, rare and shiny.'),
  ('SalesmanOfferDescription', 3, 'Stones for coins'),
  ('MasterChallengeMonsterDialog', 1, 'Pick a monster to fight with you.'),
  ('MasterChallengeMonsterDialog', 2, 'Who joins your army?'),
  ('MasterChallengeMonsterDialog', 3, 'Choose wisely, master.'),
  ('MasterChallengeBuffDialog', 1, 'A power-up for your army?'),
  ('MasterChallengeBuffDialog', 2, 'Take a power-up!'),
  ('MasterChallengeBuffDialog', 3, 'Make your army stronger.'),
  ('MasterChallengeVideoDialog', 1, 'Watch a video for a free power-up!'),
  ('MasterChallengeVideoDialog', 2, 'A free power-up for a video?'),
  ('MasterChallengeVideoDialog', 3, 'Watch and grow stronger!'),
  ('AchievementName', 1, 'Complete waves'),
  ('AchievementName', 2, 'Watch videos');

INSERT INTO TowerText (TowerTextType, TowerId, TextEN) VALUES
  ('Name', 1, 'Archer'),
  ('TowerAttackDescription', 1, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 1, 'Archer Skill'),
  ('TowerSkillDescription', 1, 'Skill deals [SKILL_PERCENTAGE]% for [DURATION]s every [TIME]s.'),
  ('Name', 2, 'Ranger'),
  ('TowerAttackDescription', 2, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 2, 'Ranger Skill'),
  ('TowerSkillDescription', 2, 'Skill deals [SKILL_PERCENTAGE]% for [DURATION]s every [TIME]s.'),
  ('Name', 3, 'Frost Mage'),
  ('TowerAttackDescription', 3, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 3, 'Frost Mage Skill'),
  ('TowerSkillDescription', 3, 'Skill deals [SKILL_PERCENTAGE]% for [DURATION]s every [TIME]s.'),
  ('Name', 4, 'Drummer'),
  ('TowerAttackDescription', 4, 'Does not attack: it drums for the towers beside it.'),
  ('TowerSkillName', 4, 'Drummer Skill'),
  ('TowerSkillDescription', 4, 'Buff [SKILL_PERCENTAGE]: speeds up the towers beside it.'),
  ('Name', 5, 'Banner Knight'),
  ('TowerAttackDescription', 5, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 5, 'Banner Knight Skill'),
  ('TowerSkillDescription', 5, 'Buff [SKILL_PERCENTAGE]: raises the attack of the towers beside it.'),
  ('Name', 6, 'Thunder Giant'),
  ('TowerAttackDescription', 6, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 6, 'Thunder Giant Skill'),
  ('TowerSkillDescription', 6, 'Skill deals [SKILL_PERCENTAGE]% for [DURATION]s every [TIME]s.'),
  ('Name', 7, 'Ultra Knight'),
  ('TowerAttackDescription', 7, 'Deals [ATTACK] damage every [TIME]s.'),
  ('TowerSkillName', 7, 'Ultra Knight Skill'),
  ('TowerSkillDescription', 7, 'Skill deals [SKILL_PERCENTAGE]% for [DURATION]s every [TIME]s.');

-- The skills menu and the collections.
INSERT INTO UIText (UITextName, TextEN, TextFR) VALUES
  ('PlayerSkillRowText', '{0}, Lv. {1}: {2}', '{0}, niv. {1} : {2}'),
  ('SkillLockedText', 'unlocks at wave {0}', 'débloquée à la vague {0}'),
  ('MaxLevelText', 'max level', 'niveau max'),
  ('CoinCostText', '{0} coins', '{0} pièces'),
  ('GemCostText', '{0} gems', '{0} gemmes'),
  ('TowerRowText', '{0}, {1}★', '{0}, {1}★'),
  ('NewText', 'New!', 'Nouveau !');

INSERT INTO EnemyText (EnemyTextType, EnemyId, TextEN, TextFR) VALUES
  ('Description', 1, 'A slow blob that keeps on coming.', 'Une boule lente qui avance sans relâche.'),
  ('Description', 2, 'Fast, but weak.', 'Rapide, mais fragile.'),
  ('Description', 3, 'Its fists break the rocks on the path.', 'Ses poings brisent les rochers du chemin.'),
  ('Description', 4, 'Freezes the towers she aims at.', 'Gèle les tours qu''elle vise.'),
  ('Description', 5, 'Stuns towers, and its whelps come with it.', 'Étourdit les tours, et ses dragonnets l''accompagnent.'),
  ('Description', 6, 'A young dragon called by the Dragon.', 'Un jeune dragon appelé par le Dragon.'),
  ('Name', 7, 'Knome', 'Gnome'),
  ('Description', 7, 'Comes only during an event: catch it for the event''s stones.', 'Ne vient que pendant un événement : attrapez-le pour les pierres de l''événement.');

INSERT INTO EnemyText (EnemyTextType, EnemyId, TextEN) VALUES
  ('Name', 1, 'Slime'),
  ('Name', 2, 'Bat'),
  ('Name', 3, 'Rock Golem'),
  ('Name', 4, 'Ice Witch'),
  ('Name', 5, 'Dragon'),
  ('Name', 6, 'Whelp');

INSERT INTO ScheduleNotification (TextEN, TextZHTW, TextZHCN) VALUES
  ('Your towers miss you!', NULL, NULL);

-- A language without its own text shows the English one.
UPDATE UIText SET TextZHTW = COALESCE(TextZHTW, TextEN), TextZHCN = COALESCE(TextZHCN, TextEN), TextFR = COALESCE(TextFR, TextEN), TextPTBR = COALESCE(TextPTBR, TextEN), TextJP = COALESCE(TextJP, TextEN), TextKR = COALESCE(TextKR, TextEN), TextThai = COALESCE(TextThai, TextEN), TextGerman = COALESCE(TextGerman, TextEN), TextSpanish = COALESCE(TextSpanish, TextEN);
UPDATE OtherText SET TextZHTW = COALESCE(TextZHTW, TextEN), TextZHCN = COALESCE(TextZHCN, TextEN), TextFR = COALESCE(TextFR, TextEN), TextPTBR = COALESCE(TextPTBR, TextEN), TextJP = COALESCE(TextJP, TextEN), TextKR = COALESCE(TextKR, TextEN), TextThai = COALESCE(TextThai, TextEN), TextGerman = COALESCE(TextGerman, TextEN), TextSpanish = COALESCE(TextSpanish, TextEN);
UPDATE TowerText SET TextZHTW = COALESCE(TextZHTW, TextEN), TextZHCN = COALESCE(TextZHCN, TextEN), TextFR = COALESCE(TextFR, TextEN), TextPTBR = COALESCE(TextPTBR, TextEN), TextJP = COALESCE(TextJP, TextEN), TextKR = COALESCE(TextKR, TextEN), TextThai = COALESCE(TextThai, TextEN), TextGerman = COALESCE(TextGerman, TextEN), TextSpanish = COALESCE(TextSpanish, TextEN);
UPDATE EnemyText SET TextZHTW = COALESCE(TextZHTW, TextEN), TextZHCN = COALESCE(TextZHCN, TextEN), TextFR = COALESCE(TextFR, TextEN), TextPTBR = COALESCE(TextPTBR, TextEN), TextJP = COALESCE(TextJP, TextEN), TextKR = COALESCE(TextKR, TextEN), TextThai = COALESCE(TextThai, TextEN), TextGerman = COALESCE(TextGerman, TextEN), TextSpanish = COALESCE(TextSpanish, TextEN);
UPDATE ScheduleNotification SET TextZHTW = COALESCE(TextZHTW, TextEN), TextZHCN = COALESCE(TextZHCN, TextEN);
