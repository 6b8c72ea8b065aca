// Stand-in for the PlayFab SDK's JSON object (PlayFab.Json.JsonObject): a string-keyed dictionary
// whose ToString() is its JSON text.
using System.Collections.Generic;
using System.Text.Json;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => JsonSerializer.Serialize<Dictionary<string, object>>(this);
    }
}
