/*
 * Drives a five-row leaderboard panel. It submits the player's best kill score through the
 * LeaderBoardReq on the same object, and shows the top five names, ranks and scores for a chosen
 * period. The PlayerPrefs flag "submitLeaderBoard" marks an upload as pending. The parameterless
 * OnAddScoreResult either uploads when the flag is 1 or loads today's ranking, and the
 * upload-result handler sets or clears the flag before reloading. Awake wires the buttons and
 * request events and must run before Connect, which prepares the name fields and starts that
 * cycle.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.MenuControl
{
    public class GameLeaderBoard : MonoBehaviour
    {
        /// <summary>
        /// Taken from this GameObject in Awake. All requests and result events go through it.
        /// </summary>
        private LeaderBoardReq _leaderBoardReq;

        /// <summary>
        /// Bounds of the last ranking request. Each Load method overwrites both before it sends.
        /// </summary>
        private DateTime _startDate;

        private DateTime _endDate;

        /// <summary>
        /// Shown by every Load method, and hidden by the result and error handlers.
        /// </summary>
        private GameObject _col;

        private UILabel _leaderBoardError;

        private void Awake()
        {
            if (_leaderBoardReq == null)
            {
                _leaderBoardReq = gameObject.GetComponent<LeaderBoardReq>();
                _leaderBoardReq.AddScoreSuccess += OnAddScoreResult;
                _leaderBoardReq.GetScoreListSuccess += OnGetScoreResult;
                // Read requests that fail in transport raise ErrorConnect with IsSucess false.
                // Routing that event to OnGetScoreResult lets its error branch show the message.
                _leaderBoardReq.ErrorConnect += OnGetScoreResult;
            }

            // Rows are named lb1 to lb5. Only the Name and Point labels are cleared here; Rank
            // labels keep their text until a result fills them.
            for (int i = 1; i <= 5; i++)
            {
                transform.FindChild("lb" + i + "Name").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("lb" + i + "Point").GetComponent<UILabel>().text = string.Empty;
            }

            _leaderBoardError = transform.FindChild("_leaderBoardError").GetComponent<UILabel>();

            _col = transform.FindChild("col").gameObject;

            var topDay = transform.FindChild("topDay").GetComponent<UIButton>();
            EventDelegate.Add(topDay.onClick, LoadTopDay);

            var topWeek = transform.FindChild("topWeek").GetComponent<UIButton>();
            EventDelegate.Add(topWeek.onClick, LoadTopWeek);

            var topAll = transform.FindChild("topAll").GetComponent<UIButton>();
            EventDelegate.Add(topAll.onClick, LoadTopAll);

            var topFriend = transform.FindChild("topFriend").GetComponent<UIButton>();
            EventDelegate.Add(topFriend.onClick, LoadTopFriend);

            var edit = transform.FindChild("edit").GetComponent<UIButton>();
            EventDelegate.Add(edit.onClick, OnSubmit);

            // The default window is the last 24 hours, the same one LoadTopDay uses.
            _startDate = DateTime.Now.AddDays(-1);
            _endDate = DateTime.Now;
        }

        private void OnDestroy()
        {
            // Removes the same three handlers Awake added, so the request component stops calling
            // into this destroyed panel.
            if (_leaderBoardReq != null)
            {
                _leaderBoardReq.AddScoreSuccess -= OnAddScoreResult;
                _leaderBoardReq.GetScoreListSuccess -= OnGetScoreResult;
                _leaderBoardReq.ErrorConnect -= OnGetScoreResult;
            }
        }

        public void Connect()
        {
            if (PlayerData.current.PlayerName == "UseridName")
            {
                // Random.Range with int arguments excludes the upper bound, so the suffix runs
                // from 1000 to 9998.
                PlayerData.current.PlayerName = "ws" + UnityEngine.Random.Range(1000, 9999);
            }

            // A name starting with "ws" shows the name input and edit button, so the player can
            // choose a name. Any other name hides them.
            if (PlayerData.current.PlayerName.StartsWith("ws"))
            {
                transform.FindChild("enterNameInput").gameObject.SetActive(true);
                transform.FindChild("edit").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("enterNameInput").gameObject.SetActive(false);
                transform.FindChild("edit").gameObject.SetActive(false);
            }

            transform.FindChild("enterName").GetComponent<UILabel>().text = PlayerData.current.PlayerName;
            transform.FindChild("enterPosition").GetComponent<UILabel>().text = PlayerData.current.TotalKillBestScore.ToString();

            _leaderBoardError.text = string.Empty;

            // Either sends a pending score or loads today's top five.
            OnAddScoreResult();
        }

        #region OnSubmit click
        /// <summary>
        /// 提交按鈕
        /// </summary>
        public void OnSubmit()
        {
            // The name comes from the enterName label with "UserID:", "  Edit", commas and periods
            // removed. For example, "UserID:Player, One.  Edit" becomes "Player One".
            PlayerData.current.PlayerName = transform.FindChild("enterName").GetComponent<UILabel>().text.Replace("UserID:", string.Empty).Replace("  Edit", string.Empty).Replace(",", string.Empty).Replace(".", string.Empty);

            // Only a best score above 10 marks an upload as pending here. The input fields are
            // hidden either way.
            if (PlayerData.current.TotalKillBestScore > 10)
            {
                PlayerPrefs.SetInt("submitLeaderBoard", 1);
                OnAddScoreResult();
            }
            transform.FindChild("enterNameInput").gameObject.SetActive(false);
            transform.FindChild("edit").gameObject.SetActive(false);
        }
        #endregion
        /// <summary>
        /// Uploads only when the flag is 1 and the best score is above 1, and clears the flag
        /// before the reply comes back. The ranking then loads from the upload-result handler. With
        /// no flag, flag 0, or a score of 1 or less, it loads today's ranking directly.
        /// </summary>
        private void OnAddScoreResult()
        {
            if (PlayerPrefs.HasKey("submitLeaderBoard"))
            {
                if (PlayerPrefs.GetInt("submitLeaderBoard") == 1 && PlayerData.current.TotalKillBestScore > 1)
                {
                    _leaderBoardReq.AddScore(PlayerData.current.PlayerName, PlayerData.current.TotalKillBestScore);
                    PlayerPrefs.SetInt("submitLeaderBoard", 0);
                }
                else
                {
                    LoadTopDay();
                }
            }
            else
            {
                LoadTopDay();
            }

        }

        #region LoadTopDay
        /// <summary>
        /// Asks for the top five from one day ago until now. GetScore moves the end bound one more
        /// day forward.
        /// </summary>
        public void LoadTopDay()
        {
            _leaderBoardError.text = string.Empty;
            _col.SetActive(true);
            _startDate = DateTime.Now.AddDays(-1);
            _endDate = DateTime.Now;

            _leaderBoardReq.GetScore(5, _startDate, _endDate);
        }
        #endregion
        #region LoadTopWeek
        public void LoadTopWeek()
        {
            _leaderBoardError.text = string.Empty;
            _col.SetActive(true);
            // Same request as LoadTopDay with a seven-day window.
            _startDate = DateTime.Now.AddDays(-7);
            _endDate = DateTime.Now;
            _leaderBoardReq.GetScore(5, _startDate, _endDate);
        }
        #endregion
        #region LoadTopAll
        public void LoadTopAll()
        {
            _leaderBoardError.text = string.Empty;
            _col.SetActive(true);
            // The "all" view covers the last 365 days, not an open-ended range.
            _startDate = DateTime.Now.AddDays(-365);
            _endDate = DateTime.Now;
            _leaderBoardReq.GetScore(5, _startDate, _endDate);
        }
        #endregion
        #region LoadTopFriend
        /// <summary>
        /// Uses the same 365-day window, but asks GetUserScore for the ranking around the player's
        /// own name.
        /// </summary>
        public void LoadTopFriend()
        {
            _leaderBoardError.text = string.Empty;
            _col.SetActive(true);
            _startDate = DateTime.Now.AddDays(-365);
            _endDate = DateTime.Now;
            _leaderBoardReq.GetUserScore(PlayerData.current.PlayerName, 5, _startDate, _endDate);
        }
        #endregion
        /// <summary>
        /// 上傳結果
        /// </summary>
        private void OnAddScoreResult(object sender, ScoreResultEventArgs e)
        {
            //錯誤
            if (!e.IsSucess)
            {
                // The score stays pending, to be sent again.
                PlayerPrefs.SetInt("submitLeaderBoard", 1);
                OnLeaderBoardError(e.Message);
                return;
            }
            // A successful upload clears the pending flag and reloads today's ranking.
            PlayerPrefs.SetInt("submitLeaderBoard", 0);
            LoadTopDay();
        }
        /// <summary>
        /// 回傳結果
        /// </summary>
        private void OnGetScoreResult(object sender, ScoreResultEventArgs e)
        {
            // Hidden first, so it goes away on success, failure and missing data alike.
            _col.SetActive(false);

            //錯誤
            if (!e.IsSucess)
            {
                OnLeaderBoardError(e.Message);
                return;
            }
            var data = e.Data;
            // A null list leaves the previous rows on screen. The read path only sends null data
            // together with IsSucess false, which has already returned above.
            if (data == null) return;
            for (int i = 1; i <= 5; i++)
            {
                // Every row is cleared before filling, so a shorter list leaves no old entries
                // below it.
                transform.FindChild("lb" + i + "Name").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("lb" + i + "Point").GetComponent<UILabel>().text = string.Empty;
                transform.FindChild("lb" + i + "Rank").GetComponent<UILabel>().text = string.Empty;
            }
            int rank = 1;
            // Fills at most five rows and never reads past the list. For example, three entries
            // fill lb1 to lb3 and leave lb4 and lb5 blank. A null entry leaves its row blank but
            // still uses up its rank number.
            while (rank <= 5 && rank <= data.Count())
            {
                var d = data[rank - 1];
                if (d != null)
                {
                    transform.FindChild("lb" + rank + "Name").GetComponent<UILabel>().text = d.Username;
                    transform.FindChild("lb" + rank + "Rank").GetComponent<UILabel>().text = rank.ToString();
                    transform.FindChild("lb" + rank + "Point").GetComponent<UILabel>().text = d.Score;
                }
                rank++;
            }
        }
        /// <summary>
        /// 錯誤訊息
        /// </summary>
        /// <param name="errorMessage"></param>
        public void OnLeaderBoardError(string errorMessage)
        {
            // Only these two messages get the network text. Any other message leaves the label as
            // the Load method cleared it. The second string is the fixed message LeaderBoardReq
            // uses for failed requests.
            if (errorMessage.Contains("Unable to connect to the remote server") || errorMessage.Contains("Server error or network error"))
            {
                _leaderBoardError.text = "WiFi or Network makes connection error.";
            }
            _col.SetActive(false);
        }
    }
}
