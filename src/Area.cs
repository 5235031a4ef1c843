/*
 * Holds one area record: an id, a name and the id of its scenario group, read from a JSON-style
 * dictionary. Both constructors that take data and both Deserialize overloads go through
 * ParseObject. Serialize returns the stored JSON copy of that input, so edits made to properties
 * afterwards do not show up in it.
 */
using System;
using System.Collections.Generic;

    public class Area : JsonSerializer, JsonDeserializer
    {
        public Area()
        {
        }

        public Area(Dictionary<string, System.Object> dict)
        {
            ParseObject(dict);
        }

        /// <summary>
        /// Only ParseObject sets this, so it stays null on an object built with the empty
        /// constructor until it parses data.
        /// </summary>
        public string rawData { get; set; }

        public long Id { get; set; }

        public string Name { get; set; }
        
        public long ScenarioGroupId { get; set; }

        public void ParseObject(Dictionary<string, System.Object> dict)
        {
            rawData = MiniJSON.Json.Serialize(dict);
            Id = Parser.GetLong(dict, "id", 0);
            Name = Parser.GetString(dict, "name", String.Empty);
            ScenarioGroupId = Parser.GetLong(dict, "scenario_group_id", 0);
            rawData = MiniJSON.Json.Serialize(dict);
        }

        public long GetId()
        {
            return Id;
        }

        public string Serialize()
        {
            return rawData;
        }

        public void Deserialize(Dictionary<string, object> dict)
        {
            ParseObject(dict);
        }

        public void Deserialize(string json)
        {
            // A null string leaves every property unchanged. Text that is not a JSON object gives
            // a null dict, which is still passed to ParseObject.
            if (json != null)
            {
                Dictionary<string, object> dict =
                    MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
                ParseObject(dict);
            }
        }
    }

    public class AreaCrud : CRUD<Area>
    {
    }
