using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Assets.Scripts.General;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Posts requests to the game server at UrlData.urlRoot; each reply waits until Update hands
    /// its code and data to the callback on the main loop. A failed connection answers -1.
    /// </summary>
    public abstract class ServerConnection<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
    {
        private static readonly HttpClient _client = new HttpClient();

        private readonly List<KeyValuePair<Task<string>, Action<int, JsonData>>> _requests = new List<KeyValuePair<Task<string>, Action<int, JsonData>>>();

        /// <summary>
        /// Requests whose callbacks have not run yet.
        /// </summary>
        public int Pending
        {
            get { return _requests.Count; }
        }

        /// <summary>
        /// Posts the name/value pairs as a form to urlRoot/action.
        /// </summary>
        protected void Post(string action, Action<int, JsonData> callback, params string[] fields)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            _requests.Add(new KeyValuePair<Task<string>, Action<int, JsonData>>(Send(UrlData.urlRoot + "/" + action, form), callback));
        }

        private static async Task<string> Send(string url, List<KeyValuePair<string, string>> form)
        {
            HttpResponseMessage response = await _client.PostAsync(url, new FormUrlEncodedContent(form));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private void Update()
        {
            foreach (KeyValuePair<Task<string>, Action<int, JsonData>> request in _requests.ToArray())
            {
                if (!request.Key.IsCompleted)
                {
                    continue;
                }
                _requests.Remove(request);
                int code = -1;
                JsonData data = null;
                if (request.Key.Status == TaskStatus.RanToCompletion)
                {
                    JsonData reply = JsonMapper.ToObject(request.Key.Result);
                    code = (int)reply["code"];
                    data = reply["data"];
                }
                request.Value(code, data);
            }
        }
    }
}
