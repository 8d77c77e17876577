/*
 * Sends leaderboard writes and reads over HTTP with Unity's WWW class, and reports each outcome
 * through events that carry a ScoreResultEventArgs. AddScore, GetScore and GetUserScore each build
 * a query URL with a hash key and start a coroutine. AddScoreAsync raises AddScoreSuccess on both
 * success and failure. GetScoreListAsync raises GetScoreListSuccess when a response arrives, or
 * ErrorConnect on a transport error. Replies are parsed with SimpleJSON, and ranking entries
 * become ScoreResultData objects whose fields stay as strings. Results arrive on later frames, so
 * callers react in their handlers rather than after the call returns.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Assets.Scripts.MenuControl
{
    /// <summary>
    /// The result is fixed in the constructor and read-only afterwards. Data is null for uploads
    /// and failed reads; for read responses it is a list, possibly empty.
    /// </summary>
    public class ScoreResultEventArgs : EventArgs
    {
        private readonly bool _issucess;

        private readonly string _message;

        private readonly List<ScoreResultData> _data;

        public ScoreResultEventArgs(bool isSucess, string message, List<ScoreResultData> data)
        {
            this._issucess = isSucess;
            this._message = message;
            this._data = data;
        }

        public List<ScoreResultData> Data
        {
            get
            {
                return this._data;
            }
        }

        public string Message
        {
            get
            {
                return this._message;
            }
        }

        public bool IsSucess
        {
            get
            {
                return this._issucess;
            }
        }
    }

    /// <summary>
    /// One ranking entry copied from the JSON reply. Every field is text, so Score is shown as
    /// received and never parsed. The read path fills Username, Gametable, Score, Createdate and
    /// UpdateDate, and leaves Platform, DeviceId and Location null.
    /// </summary>
    public class ScoreResultData
    {
        private string _username;

        private string _gametable;

        private string _score;

        private string _platform;

        private string _deviceId;

        private string _location;

        private string _createdate;

        private string _updateDate;

        public string Username
        {
            get
            {
                return this._username;
            }
            set
            {
                this._username = value;
            }
        }

        public string Gametable
        {
            get
            {
                return this._gametable;
            }
            set
            {
                this._gametable = value;
            }
        }

        public string Score
        {
            get
            {
                return this._score;
            }
            set
            {
                this._score = value;
            }
        }

        public string Platform
        {
            get
            {
                return _platform;
            }
            set
            {
                this._platform = value;
            }
        }

        public string DeviceId
        {
            get
            {
                return this._deviceId;
            }
            set
            {
                this._deviceId = value;
            }
        }

        public string Location
        {
            get
            {
                return this._location;
            }
            set
            {
                this._location = value;
            }
        }

        public string Createdate
        {
            get
            {
                return this._createdate;
            }
            set
            {
                this._createdate = value;
            }
        }

        public string UpdateDate
        {
            get
            {
                return this._updateDate;
            }
            set
            {
                this._updateDate = value;
            }
        }
    }

    class LeaderBoardReq : MonoBehaviour
    {
        /// <summary>
        /// Raised for every upload outcome, whether it succeeded or failed.
        /// </summary>
        public event LeaderBoardReq.ResultEventHander AddScoreSuccess;
        /// <summary>
        /// Raised for every read response, including those whose success field is false.
        /// </summary>
        public event LeaderBoardReq.ResultEventHander GetScoreListSuccess;
        /// <summary>
        /// Raised only for read requests that failed in transport.
        /// </summary>
        public event LeaderBoardReq.ResultEventHander ErrorConnect;

        /// <summary>
        /// Sent as the gt parameter, and part of the hash key for reads.
        /// </summary>
        public string GameTable = "t_superswitch";

        public string Platform = string.Empty;

        /// <summary>
        /// Every request goes to this URL, reads included. _serverUrlGet is only used as input to
        /// the key hash.
        /// </summary>
        private string _serverUrl = "http://leaderboard.example/API/LeaderBoardWriteData.php";

        private string _serverUrlGet = "http://leaderboard.example/API/LeaderBoardReadData.php";

        public delegate void ResultEventHander(object sender, ScoreResultEventArgs e);

        private void Awake()
        {
            // Replaces any inspector value with the running platform's name when the component
            // wakes.
            this.Platform = Application.platform.ToString();
        }

        protected virtual void OnErrorConnect(ScoreResultEventArgs e)
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate to invoke.
            ResultEventHander handler = this.ErrorConnect;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnGetScoreListSuccess(ScoreResultEventArgs e)
        {
            ResultEventHander handler = this.GetScoreListSuccess;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAddScoreSuccess(ScoreResultEventArgs e)
        {
            ResultEventHander handler = this.AddScoreSuccess;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// 上傳資料
        /// </summary>
        /// <param name="username"></param>
        /// <param name="score"></param>
        public void AddScore(string username, int score)
        {
            // The key is Md5Crypt of the read URL, the raw username and the score joined as text.
            // The hashed username is unescaped, while the one in the query is escaped.
            string key = CryptoHelper.Md5Crypt(_serverUrlGet + username + score);
            // Uri.EscapeDataString keeps spaces and symbols in the name from breaking the query
            // string.
            string url = string.Format("{0}?act=ADD&gt={1}&username={2}&score={3}&key={4}&platform={5}",
                this._serverUrl, 
                this.GameTable, 
                Uri.EscapeDataString(username), 
                score, 
                key, 
                this.Platform);
            // Returns at once; the outcome arrives later through AddScoreSuccess.
            StartCoroutine(this.AddScoreAsync(url));
        }
        /// <summary>
        /// 讀取排行
        /// </summary>
        /// <param name="num"></param>
        /// <param name="startDate"></param>
        /// <param name="endate"></param>
        public void GetScore(int num, DateTime startDate, DateTime endate)
        {
            // The end bound moves one day forward before it is formatted as yyyy-MM-dd. For
            // example, LoadTopDay's window ending now is sent as yesterday's date to tomorrow's
            // date.
            endate = endate.AddDays(1f);
            // The read key depends only on the read URL and the table, so every read sends the
            // same key.
            string key = CryptoHelper.Md5Crypt(_serverUrlGet + this.GameTable);
            string url = string.Format("{0}?act=RANK&gt={1}&iNum={2}&wcStartDate={3}&wcEndDate={4}&key={5}",
                this._serverUrl, 
                this.GameTable,
                num, 
                startDate.ToString("yyyy-MM-dd"), 
                endate.ToString("yyyy-MM-dd"), 
                key);
            StartCoroutine(this.GetScoreListAsync(url));
        }
        /// <summary>
        /// 讀取朋友
        /// </summary>
        /// <param name="username"></param>
        /// <param name="num"></param>
        /// <param name="startDate"></param>
        /// <param name="endate"></param>
        public void GetUserScore(string username, int num, DateTime startDate, DateTime endate)
        {
            // Same date shift and key as GetScore, with the escaped username added as an extra
            // parameter.
            endate = endate.AddDays(1f);
            string key = CryptoHelper.Md5Crypt(_serverUrlGet + this.GameTable);
            string url = string.Format("{0}?act=USER_RANK&gt={1}&iNum={2}&wcStartDate={3}&wcEndDate={4}&key={5}&username={6}",
                this._serverUrl, 
                this.GameTable,
                num, 
                startDate.ToString("yyyy-MM-dd"), 
                endate.ToString("yyyy-MM-dd"), 
                key, 
                Uri.EscapeDataString(username));
            StartCoroutine(this.GetScoreListAsync(url));
        }
        /// <summary>
        /// 上傳
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private IEnumerator AddScoreAsync(string url)
        {
            WWWForm form = new WWWForm();
            // Passing a form makes WWW send a POST. The single field is filler, and the data
            // travels in the URL.
            form.AddField("temp", "temp");
            WWW www = new WWW(url, form);
            yield return www;
            // Any transport error becomes a failed result with a fixed message, which
            // GameLeaderBoard matches to show its network text.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                var node = JSONNode.Parse(www.text);
                bool isSucess = node["success"].AsBool;
                string message = node["message"].Value;
                var result = new ScoreResultEventArgs(isSucess, message, null);
                OnAddScoreSuccess(result);
            }
            else
            {
                var result = new ScoreResultEventArgs(false, "Server error or network error", null);
                OnAddScoreSuccess(result);
            }
        }
        /// <summary>
        /// 讀取
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private IEnumerator GetScoreListAsync(string url)
        {
            // No form is passed, so this read is sent as a GET.
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    var node = JSONNode.Parse(www.text);
                    bool isSucess = node["success"].AsBool;
                    string message = node["message"].Value;
                    var data = new List<ScoreResultData>();
                    // Only a non-empty data array is walked. Otherwise the result carries an empty
                    // list, not null.
                    if (node["data"] != null)
                    {
                        if (node["data"].Count > 0)
                        {
                            foreach (var n in node["data"].Childs)
                            {
                                var sd = new ScoreResultData();
                                sd.Username = n["username"].Value;
                                sd.Gametable = n["gametable"].Value;
                                sd.Score = n["score"].Value;
                                sd.Createdate = n["createdate"].Value;
                                sd.UpdateDate = n["updatedate"].Value;
                                data.Add(sd);
                            }
                        }
                    }

                    var result = new ScoreResultEventArgs(isSucess, message, data);
                    OnGetScoreListSuccess(result);
                }
                else
                {
                    // Transport errors go to ErrorConnect instead of GetScoreListSuccess, with the
                    // same fixed message as failed uploads.
                    var result = new ScoreResultEventArgs(false, "Server error or network error", null);
                    OnErrorConnect(result);
                }
            }
        }
    }
}
