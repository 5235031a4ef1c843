/*
 * Describes a sub-area: its parent area id, enemy count and target, unlock item and scenario,
 * first-clear reward, and its boss with that boss's attack, defence and HP. ParseObject fills
 * every property, using 0 or an empty string as the default for long and string fields. It then
 * stores the dictionary as JSON for Serialize to return.
 */
using System;
using System.Collections.Generic;

    public class SubArea : JsonSerializer, JsonDeserializer
    {
        public SubArea()
        {
        }

        public long Id { get; set; }

        public string Name { get; set; }

        public long EnemyNum { get; set; }

        /// <summary>
        /// TargetNum is read as a string, not as a number.
        /// </summary>
        public string TargetNum { get; set; }

        public long UnlockItemId { get; set; }

        public long UnlockScenarioId { get; set; }

        public long FirstClearRewardId { get; set; }

        public int RewardNum { get; set; }

        public long AreaId { get; set; }

        /// <summary>
        /// SocialShareManager passes this to ScenarioService.GetBossInfo to name the boss on the
        /// share screen.
        /// </summary>
        public long BossId { get; set; }

        public long BossAtk { get; set; }

        public long BossDef { get; set; }

        public long BossHP { get; set; }

        public int Probabillity { get; set; }

        public string RawData { get; set; }

        public long GetId()
        {
            return Id;
        }

        public void Deserialize(Dictionary<string, System.Object> dict)
        {
            ParseObject(dict);
        }

        public void Deserialize(string json)
        {
            if (json != null)
            {
                var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
                ParseObject(dict);
            }
        }

        public void ParseObject(Dictionary<string, System.Object> dict)
        {
            Id = Parser.GetLong(dict, "id", 0);
            Name = Parser.GetString(dict, "name", string.Empty);
            EnemyNum = Parser.GetLong(dict, "enemy_num", 0);
            TargetNum = Parser.GetString(dict, "target_num", String.Empty);
            UnlockItemId = Parser.GetLong(dict, "unlock_item_id", 0);
            UnlockScenarioId = Parser.GetLong(dict, "unlock_scenario_id", 0);
            // The JSON key is first_clear_reward, with no _id suffix.
            FirstClearRewardId = Parser.GetLong(dict, "first_clear_reward", 0);
            RewardNum = Parser.GetInt(dict, "reward_num");
            AreaId = Parser.GetLong(dict, "area_id", 0);
            BossId = Parser.GetLong(dict, "boss_id", 0);
            BossAtk = Parser.GetLong(dict, "boss_atk", 0);
            BossDef = Parser.GetLong(dict, "boss_def", 0);
            BossHP = Parser.GetLong(dict, "boss_hp", 0);
            // The key has the same spelling as the property, so renaming either one breaks the
            // mapping.
            Probabillity = Parser.GetInt(dict, "probabillity");
            RawData = MiniJSON.Json.Serialize(dict);
        }

        public string Serialize()
        {
            return RawData;
        }
    }
