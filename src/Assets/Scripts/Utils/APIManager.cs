/*
 * Builds REST endpoint URLs from one lazily created shared instance. The base URL is read once
 * from API_BASE_URL or falls back to a built-in default, and must end with a slash because paths
 * are appended to it directly.
 */
namespace Assets.Scripts.Utils
{
    public class APIManager
    {
        private static APIManager _Instance { get; set; }
        private string baseURL;

        private APIManager()
        {
            baseURL = System.Environment.GetEnvironmentVariable("API_BASE_URL") ?? "http://203.0.113.8:4242/api/v1/";
        }

        public static APIManager Instance()
        {
            if (_Instance == null)
            {
                _Instance = new APIManager();
            }
            return _Instance;
        }

        public string EndpointGetParticipant(string participantID)
        {
            return baseURL + "participant/" + participantID;
        }

        public string EndpointSaveResults(string experimentId)
        {
            // For example, experiment "e1" gives base + "experiment/e1/results".
            return baseURL + "experiment/" + experimentId + "/results";
        }
    }
}
