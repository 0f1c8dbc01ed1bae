// Stands in for the engine: UnityEngine.JsonUtility, handed on to System.Text.Json with fields included.
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        // Text that is not JSON throws ArgumentException, as the engine's parser does.
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, s_Options); }
            catch (JsonException e) { throw new System.ArgumentException(e.Message, e); }
        }
    }
}
