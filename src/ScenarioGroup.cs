/*
 * Models a scenario group as only an id and a name, parsed from a dictionary. ParseObject also
 * stores the whole dictionary as JSON, so Serialize returns the full payload, including keys this
 * class does not map to a property.
 */
using System;
using System.Collections.Generic;

    public class ScenarioGroup: JsonSerializer,JsonDeserializer
    {
        public ScenarioGroup()
        {
        }
        public long Id { get; set; }
        public string Name { get; set; }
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
            // A null string is ignored and keeps the earlier values.
            if (json != null)
            {
                var dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
                ParseObject(dict);
            }
        }

        public void ParseObject(Dictionary<string, System.Object> dict)
        {
            Id = Parser.GetLong(dict, "id", 0);
            Name = Parser.GetString(dict, "name", String.Empty);
            RawData = MiniJSON.Json.Serialize(dict);
        }

        public string Serialize()
        {
            return RawData;
        }
    }

    public class ScenarioGroupCrud : CRUD<ScenarioGroup>
    {
    }
