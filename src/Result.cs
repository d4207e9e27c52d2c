/*
 * Sci_Json pairs an id with a name, and DomainResult pairs a domain with a numeric weight; public
 * setters let a JSON deserializer fill them.
 */
namespace TorbeNor
{
    /// <summary>Shapes of the cloud service's JSON replies.</summary>
    public class Result
    {
        public class Sci_Json
        {
            public string id { get; set; }
            public string name { get; set; }
        }

        public class DomainResult
        {
            public string domain { get; set; }
            public double weight { get; set; }
        }
    }
}
