/*
 * Downloads a JSON list of questionnaire definitions from a configured URL and turns one of them
 * into the state behind a questionnaire popup. Init looks for the first entry after the last
 * recorded questionnaire number whose show condition holds, wrapping from the highest number to
 * the lowest. It then fills the display properties for a TYPE_A scale questionnaire or a TYPE_B
 * choice questionnaire and checks that the required texts are present. Only then does it build the
 * Send and Cancel commands and the close handler. Sending checks connectivity, logs the answer
 * through LogSendManager and closes the popup after timed pauses, and Update writes the shown date
 * and number back to SettingManager once per instance.
 */
using Newtonsoft.Json;
using SodaGui.Models;
using SodaGui.Properties;
using SodaGui.Utility;
using SodaGui.ViewModels.Bases;
using SodaGui.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SodaGui.ViewModels.Overlay
{
    /// <summary>
    /// アンケートダイアログViewModel
    /// </summary>
    public class QuestionnaireViewModel : PopupContentViewModelBase
    {
        /// <summary>送信中</summary>
        private bool isSending;

        /// <summary>送信完了</summary>
        private bool isSendComplete;

        /// <summary>
        /// 条件を満たしたタイミングで更新するかどうか
        /// </summary>
        private bool isUpdatedCondition;

        /// <summary>送信エラー</summary>
        private bool isError;

        /// <summary>アンケート番号</summary>
        private int questionnaireNum;

        /// <summary>
        /// 二択アンケートの情報
        /// </summary>
        private Questionnaire questionnaire;

        /// <summary>
        /// アンケートの回答条件Dictionary
        /// </summary>
        private Dictionary<string, Func<int, bool>> questionnaireConditionDict;

        #region プロパティ

        /// <summary>
        /// 初期化完了
        /// </summary>
        public bool IsInitialized { get; private set; } = false;

        /// <summary>アンケート種類</summary>
        public QuestionnaireType QuestionnaireType { get; private set; }

        /// <summary>アンケート依頼文</summary>
        public string IntroductionMessage { get; private set; }

        /// <summary>アンケート件名</summary>
        public string QuestionnaireSubject { get; private set; }

        #region 共通

        /// <summary>選択肢</summary>
        public List<QuestionnaireChoice> Choice { get; set; }

        /// <summary>ダイアログのクローズデリゲート</summary>
        public EventDelegate CloseDelegete { get; set; }
        #endregion 共通

        #region アンケート種別：TYPE_A
        /// <summary>件名ラベル</summary>
        public string FreeEntrySubject { get; private set; }

        /// <summary>
        /// 自由記述欄
        /// </summary>
        public string FreeEntryNote { get; set; }

        /// <summary>
        /// わからない・忘れた 選択有無
        /// </summary>
        public bool IsShowUnknown { get; set; }

        /// <summary>
        /// 自由記述欄の表示有無
        /// </summary>
        public bool IsShowFreeEntry { get; private set; }

        /// <summary>選択スケール</summary>
        public ScaleChoice SelectedScale { get; set; } = ScaleChoice.None;

        /// <summary>ネガティブラベル</summary>
        public string NegativeLabel { get; private set; } = string.Empty;

        /// <summary>ポジティブラベル</summary>
        public string PositiveLabel { get; private set; } = string.Empty;

        /// <summary>わからないラベル</summary>
        public string UnknownLabel { get; private set; } = string.Empty;

        /// <summary>欄に書き込まれたメッセージ</summary>
        public string FreeEntryMessage { get; set; } = string.Empty;
        #endregion アンケート種別：TYPE_A

        #region アンケート種別：TYPE_B
        /// <summary>ラジオボタン選択インデックス</summary>
        public int SelectedIndex { get; set; } = -1;
        #endregion アンケート種別：TYPE_B

        /// <summary>送信指示Command</summary>
        public SimpleCommand SendCommand { get; private set; }

        /// <summary>
        /// キャンセルCommand
        /// </summary>
        public SimpleCommand CancelCommand { get; private set; }

        /// <summary>
        /// 送信中
        /// </summary>
        public bool IsSending
        {
            get => isSending;
            // SetProperty comes from the base class, so changes to the sending state go through
            // it, where the bound view can react to them.
            private set => SetProperty(ref isSending, value);
        }

        /// <summary>
        /// 送信完了
        /// </summary>
        public bool IsSendComplete
        {
            get => isSendComplete;
            // The Send and Cancel command predicates read this flag, so once it is true neither
            // command can execute again.
            private set => SetProperty(ref isSendComplete, value);
        }

        /// <summary>
        /// 送信エラー
        /// </summary>
        public bool IsError
        {
            get => isError;
            // Set only by a failed connectivity check in SendAnswerAsync and cleared at the start
            // of each new send attempt.
            private set => SetProperty(ref isError, value);
        }
        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QuestionnaireViewModel()
        {
            // Any exception escaping Init is logged here instead of failing the popup's
            // construction, leaving IsInitialized false and the commands null. Examples are
            // Enum.Parse on an unknown type string or Max over an empty list.
            try
            {
                Init();
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("[Error] QuestionnaireViewModel Init ErrorMessage = '{0}'", e.Message));
            }
        }

        #region Private

        /// <summary>
        /// 初期化
        /// </summary>
        private void Init()
        {
            var questionnaireList = new List<Questionnaire>();

            try
            {
                // Download and parse share one guard, so a failed fetch or malformed JSON both end
                // initialization early with IsInitialized still false.
                questionnaireList = JsonConvert.DeserializeObject<List<Questionnaire>>(GetQuestionnaire());
            }
            catch(Exception e)
            {
                Logger.Error("[Error] QuestionnaireViewModel Init Error='" + e.Message + "'");
                return;
            }

            // アンケート回答条件Dictionaryの初期化
            questionnaireConditionDict = new Dictionary<string, Func<int, bool>>()
            {
                { "CreateModels", (span) => SettingManager.CreateModelUsedLog != DateTime.MinValue && (DateTime.Now - SettingManager.CreateModelUsedLog).TotalDays < span },
                { "ModelDetails", (span) => SettingManager.ModelDetailsUsedLog != DateTime.MinValue && (DateTime.Now - SettingManager.ModelDetailsUsedLog).TotalDays < span },
                { "DataPreparation", (span) => SettingManager.DataPreparationUsedLog != DateTime.MinValue && (DateTime.Now - SettingManager.DataPreparationUsedLog).TotalDays < span }

            };

            // The search starts one past the last recorded number. A questionnaire that was shown
            // but not recorded by Update is therefore offered again, because its number is still
            // last + 1.
            questionnaireNum = SettingManager.LastQuestionnaireNum + 1;
            var i = 0;

            while (true)
            {
                // Questionnaireリストから条件を満たしていて、アンケートの表示条件を満たしているかチェック
                questionnaire = questionnaireList.Find(q => q.Num == questionnaireNum);
                // A missing ShowConditions gives an empty name, which is not a dictionary key, so
                // the entry shows unconditionally without touching ShowConditions.Name. Otherwise
                // the matching lambda needs a recorded usage date newer than TimeSpan days. For
                // example, span 7 with a use 3 days ago gives 3 < 7, so the entry is shown.
                if (questionnaire != null && (!questionnaireConditionDict.ContainsKey(questionnaire.ShowConditions?.Name ?? string.Empty) || questionnaireConditionDict[questionnaire.ShowConditions.Name](questionnaire.ShowConditions.TimeSpan)))
                {
                    break;
                }

                // Example with numbers 1, 2 and 3 and a last number of 3: the search starts at 4,
                // finds nothing, steps to 5, and because 5 exceeds the maximum 3 it wraps to 1.
                questionnaireNum++;
                // 最大値を超えた場合、最小値に切り替える
                if (questionnaireNum > questionnaireList.Max(elem => elem.Num))
                {
                    questionnaireNum = questionnaireList.Min(elem => elem.Num);
                }

                // The counter caps the search at as many attempts as there are list entries, so
                // the loop ends even when no entry qualifies, and the popup then stays
                // uninitialized.
                i++;
                // 要素数分ループ した場合、終了
                if (questionnaireList.Count <= i)
                {
                    return;
                }
            }

            // This must run before CheckContent, because that method switches on the
            // QuestionnaireType property set here, not on the questionnaire passed to it.
            InitQuestionnaireContent(questionnaire, out var canSend);

            // If the content is incomplete, Init returns before the commands and close handler
            // exist, so the popup keeps IsInitialized false.
            if (!CheckContent(questionnaire))
                return;

            // Cancelコマンドの初期化
            CancelCommand = new SimpleCommand(
                p =>
                {
                    CloseRequest?.Invoke();
                },
                p =>
                {
                    // Cancel is disabled while an answer is being sent and after it has been sent,
                    // so the close path cannot run during the send's own pause-then-close
                    // sequence.
                    return !IsSending && !IsSendComplete;
                }
            );

            // 送信指示 Commandの初期化
            SendCommand = new SimpleCommand(
                async p =>
                {
                    await SendAnswerAsync();
                },
                p =>
                {
                    // canSend is the closure chosen in InitQuestionnaireContent, re-evaluated on
                    // every CanExecute query against the current selection and text.
                    return !IsSending && !IsSendComplete && canSend();
                }
            );

            // The close handler calls Update first, so the shown date and number are stored before
            // the cancel event is logged. A close after a successful send logs nothing extra here.
            CloseDelegete += () =>
            {
                Update();
                if (!IsSendComplete)
                {
                    LogSendManager.TrackEvent("QuestionnaireCanceled");
                }
            };

            // Reached only when a questionnaire was found, parsed and passed CheckContent.
            IsInitialized = true;
        }

        /// <summary>
        /// アンケートのコンテンツを初期化
        /// </summary>
        /// <param name="questionnaire">初期化時に使用するアンケート</param>
        /// <param name="canSend">アンケートコンテンツごとの送信ボタン有効化チェックメソッドを返す</param>
        private void InitQuestionnaireContent(Questionnaire questionnaire, out Func<bool> canSend)
        {
            // Json内Typeをenum型に変換
            QuestionnaireType = (QuestionnaireType)Enum.Parse(typeof(QuestionnaireType), questionnaire.Type);

            // アンケート依頼文
            IntroductionMessage = questionnaire.IntroductionMessage;

            // アンケート件名
            QuestionnaireSubject = questionnaire.QuestionnaireSubject;

            //[わからない]の表示・非表示
            IsShowUnknown = questionnaire.IsShowUnknown;

            //自由記述欄の表示・非表示
            IsShowFreeEntry = questionnaire.FreeEntry?.IsRequiredShown ?? false;

            // Subject and note are copied only when the free entry is shown, so a hidden free
            // entry leaves both properties at their previous values.
            if (IsShowFreeEntry)
            {
                // 自由記述欄の件名
                FreeEntrySubject = questionnaire.FreeEntry.Subject;

                FreeEntryNote = questionnaire.FreeEntry.Note;
            }

            // コンテンツ設定チェックの初期化
            canSend = () => true;

            // Any other enum value keeps the always-true canSend and sets no type-specific labels.
            // CheckContent later rejects such a type.
            switch (QuestionnaireType)
            {
                case QuestionnaireType.TYPE_A:
                    #region アンケート種別：TYPE_A
                    // ネガティブラベル
                    NegativeLabel = questionnaire.NegativeLabel;

                    // ポジティブラベル
                    PositiveLabel = questionnaire.PositiveLabel;

                    // わからないラベル
                    UnknownLabel = questionnaire.UnknownLabel;

                    // The closure captures the questionnaire and reads SelectedScale and
                    // FreeEntryMessage at call time, so it reflects the user's latest input.
                    canSend = () =>
                    {
                        var isRequiredScale = questionnaire.IsRequiredFiled;
                        // A scale counts as chosen only when it is strictly above None and at most
                        // Unknown in enum order.
                        var isSelectedScale = questionnaire.IsRequiredFiled && (ScaleChoice.None < SelectedScale && SelectedScale <= ScaleChoice.Unknown);
                        var isRequiredFreeEntry = questionnaire.FreeEntry?.IsRequiredFiled ?? false;
                        // A message made only of whitespace does not count as entered.
                        var isEnteredMessage = isRequiredFreeEntry && !string.IsNullOrWhiteSpace(FreeEntryMessage);

                        // Each requirement either does not apply or is met. For example, with
                        // IsRequiredFiled true and SelectedScale still None, the first term is
                        // false and sending stays disabled.
                        return (!isRequiredScale || isSelectedScale) && (!isRequiredFreeEntry || isEnteredMessage);
                    };
                    #endregion アンケート種別：TYPE_A
                    break;

                case QuestionnaireType.TYPE_B:
                    // 選択肢
                    Choice = questionnaire.ChoiceLabels;

                    canSend = () =>
                    {
                        var isRequiredFiled = questionnaire.IsRequiredFiled;
                        // SelectedIndex defaults to -1, so a required TYPE_B questionnaire cannot
                        // be sent until a radio button sets an index between 0 and 10.
                        var isSelectedChoice = questionnaire.IsRequiredFiled && (0 <= SelectedIndex && SelectedIndex < 11);

                        return !isRequiredFiled || isSelectedChoice;
                    };
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// アンケート定義の取得
        /// </summary>
        private string GetQuestionnaire()
        {
            ResponseStatus responseStatus = ResponseStatus.None;

            // 言語設定に応じてURLを変更
            var url = Resources.IDS_PredaConfig_Key_Questionnaire_URL;
            var path = System.IO.Path.Combine(FileUtility.GetApplicationDirectory(), Resources.IDS_PredaConfig_FileName);
            // The greedy pattern replaces everything from the first "{{" to the last "}}" with an
            // underscore plus the culture name. For a culture name "en-US", the placeholder
            // becomes "_en-US".
            var questionnaireUrl = Regex.Replace(FileUtility.GetConfigValue(url, path), "{{.*}}", "_" + SettingManager.CultureName);

            WebRequest webRequest = WebRequest.Create(questionnaireUrl);
            // The timeout is in milliseconds and applies only to this first request object.
            webRequest.Timeout = 5000;
            webRequest.Method = "GET";

            // The attempts form a chain. A proxy error on the direct request triggers a retry with
            // RequestType.UseIE, and an IE proxy error on that retry triggers a third attempt with
            // RequestType.UseEnv.
            NetworkUtility.SendRequeset(webRequest, RequestType.None, out responseStatus, out string ret);
            if (responseStatus == ResponseStatus.ProxyError)
            {
                // Each retry builds a new request from the URL instead of reusing the first one,
                // so the 5000 ms timeout set above is not applied to it.
                NetworkUtility.SendRequeset(WebRequest.Create(questionnaireUrl), RequestType.UseIE, out responseStatus, out ret);
            }
            if (responseStatus == ResponseStatus.IeProxyError)
            {
                NetworkUtility.SendRequeset(WebRequest.Create(questionnaireUrl), RequestType.UseEnv, out responseStatus, out ret);
            }

            // Whatever the last attempt wrote to ret is returned, and Init passes it straight to
            // the JSON parser.
            return ret;
        }

        /// <summary>
        /// アンケートContentの内容チェック
        /// </summary>
        /// <param name="target">検査対象とするアンケート</param>
        /// <returns>検査結果</returns>
        private bool CheckContent(Questionnaire target)
        {
            // The default case returns false directly, so this initial lambda is always replaced
            // before checkDetail is called.
            Func<bool> checkDetail = () => false;

            switch (QuestionnaireType)
            {
                case QuestionnaireType.TYPE_A:
                    checkDetail = () =>
                    {
                        var isEnteredBaseFields = !string.IsNullOrWhiteSpace(target.IntroductionMessage)
                        && !string.IsNullOrWhiteSpace(target.QuestionnaireSubject)
                        && !string.IsNullOrWhiteSpace(target.NegativeLabel)
                        && !string.IsNullOrWhiteSpace(target.PositiveLabel);

                        // The Unknown label is required only when the Unknown option is shown.
                        var isEnteredUnknown = !target.IsShowUnknown || !string.IsNullOrWhiteSpace(target.UnknownLabel);

                        // 自由記述欄が非表示、または自由記述欄に項目が入力されているかチェックする。
                        var isEnteredFreeEntry = target.FreeEntry?.IsRequiredShown != true
                        || (!string.IsNullOrWhiteSpace(target.FreeEntry?.Subject ?? string.Empty) && !string.IsNullOrWhiteSpace(target.FreeEntry?.Note ?? string.Empty));

                        return isEnteredBaseFields && isEnteredUnknown && isEnteredFreeEntry;
                    };
                    break;

                case QuestionnaireType.TYPE_B:
                    checkDetail = () =>
                    {
                        var isEnteredBaseFields = !string.IsNullOrWhiteSpace(target.IntroductionMessage)
                        && !string.IsNullOrWhiteSpace(target.QuestionnaireSubject);

                        // There must be at least one choice, and every choice needs a non-blank ID
                        // and phrase, because the ID is what gets logged as the answer.
                        var isEnteredChoice = target.ChoiceLabels.Count != 0 && !target.ChoiceLabels.Any(l => string.IsNullOrWhiteSpace(l.ID) || string.IsNullOrWhiteSpace(l.Phrase));

                        return isEnteredBaseFields && isEnteredChoice;
                    };
                    break;

                default:
                    // Unrecognised questionnaire types fail the check, which stops Init before the
                    // commands are built.
                    return false;
            }

            return checkDetail();
        }

        /// <summary>
        /// アンケートに回答したかどうかを更新する
        /// </summary>
        private void Update()
        {
            // The flag makes Update record only once per popup instance, even if the close handler
            // runs more than once.
            if (isUpdatedCondition)
            {
                // 条件を満たした場合に一度のみ記録する。
                return;
            }
            // 前回アンケート表示日を記録する
            SettingManager.LastQuestionnaireDate = DateTime.Now;
            // The number is stored only after a send or for a skippable questionnaire. Example:
            // with a last number of 2, questionnaire 3 shown, not skippable and cancelled, the
            // stored number stays 2, so questionnaire 3 is offered again next time.
            if (isSendComplete || (questionnaire?.CanSkipWithoutAnswer ?? false))
            {
                // 送信ボタンのクリック完了 or 回答任意かつキャンセルボタンのクリックの場合
                SettingManager.LastQuestionnaireNum = questionnaireNum;
            }
            isUpdatedCondition = true;
        }

        /// <summary>
        /// アンケートの回答を送信指示
        /// </summary>
        /// <returns>送信指示が成功したか</returns>
        private async Task<bool> SendAnswerAsync()
        {
            bool ret = true;
            // Raising IsSending at once makes both command predicates false, blocking a second
            // send or a cancel while this one runs.
            IsSending = true;
            IsSendComplete = false;
            IsError = false;

            // The connectivity check runs on a worker thread so the await does not block the UI
            // thread.
            bool isConnected = await Task.Run(() =>
            {
                // ネットワーク疎通チェック
                return NetworkUtility.CheckNetworkConnect();
            });

            if (isConnected)
            {
                // The scale is logged as its enum integer. ElementAtOrDefault returns null for an
                // index of -1 or for a null Choice list (TYPE_A), so the choice ID falls back to
                // "None".
                LogSendManager.TrackQuestionnaire(
                    questionnaireNum,
                    questionnaire?.Version,
                    (int)SelectedScale,
                    Choice?.ElementAtOrDefault(SelectedIndex)?.ID ?? "None",
                    FreeEntryMessage
                    );

                // The pause keeps the sending state visible for one second before switching to the
                // complete state.
                await Task.Delay(1000);

                IsSending = false;
                IsSendComplete = true;

                // The completion message stays up for three seconds before the popup is asked to
                // close. The success event is tracked after the close request.
                await Task.Delay(3000);
                // OKボタン押下処理
                CloseRequest?.Invoke();

                LogSendManager.TrackEvent("QuestionnaireSendSuccess");
                return true;
            }

            ret = false;
            // On failure, the sending state is held for three seconds before the error is shown.
            await Task.Delay(3000);
            IsError = true;
            IsSending = false;
            LogSendManager.TrackEvent("QuestionnaireSendFailed");

            // Commandの再評価を発生させる
            SendCommand?.RaiseCanExecuteChanged();
            // The commands are re-queried so that Send and Cancel become available again for a
            // retry or for closing. IsSendComplete is still false at this point.
            CancelCommand?.RaiseCanExecuteChanged();

            // The result is false here; the Send command awaits this method but ignores the
            // returned value.
            return ret;
        }
        #endregion Private

        /// <summary>
        /// アンケート条件
        /// </summary>
        [JsonObject("showConditions")]
        public class ShowConditions
        {
            /// <summary>アンケート表示条件名</summary>
            [JsonProperty("name"), JsonRequired]
            public string Name { get; set; }

            /// <summary>アンケート表示条件の日数</summary>
            [JsonProperty("timeSpan"), JsonRequired]
            public int TimeSpan { get; set; }
        }

        /// <summary>
        /// 二択アンケートの選択肢
        /// </summary>
        [JsonObject("questionnaireChoice")]
        public class QuestionnaireChoice
        {
            /// <summary>選択肢の固有ID</summary>
            [JsonProperty("id"), JsonRequired]
            public string ID { get; set; }

            /// <summary>選択肢の表示 テキスト</summary>
            [JsonProperty("phrase"), JsonRequired]
            public string Phrase { get; set; }
        }

        /// <summary>
        /// アンケートの情報
        /// </summary>
        [JsonObject("Questionnaire")]
        public class Questionnaire
        {
            /// <summary>アンケート番号</summary>
            [JsonProperty("num"), JsonRequired]
            public int Num { get; set; }

            /// <summary>アンケートのバージョン</summary>
            [JsonProperty("version"), JsonRequired]
            public string Version { get; set; }

            /// <summary>アンケート種類</summary>
            [JsonProperty("type"), JsonRequired]
            public string Type { get; set; }

            /// <summary>アンケート表示条件</summary>
            [JsonProperty("showConditions")]
            public ShowConditions ShowConditions { get; set; }

            /// <summary>アンケート回答有無設定</summary>
            [JsonProperty("canSkipWithoutAnswer")]
            public bool CanSkipWithoutAnswer { get; set; }

            /// <summary>アンケート依頼文</summary>
            [JsonProperty("introductionMessage"), JsonRequired]
            public string IntroductionMessage { get; set; }

            /// <summary>アンケート件名</summary>
            [JsonProperty("questionnaireSubject"), JsonRequired]
            public string QuestionnaireSubject { get; set; }

            /// <summary>ネガティブラベル</summary>
            [JsonProperty("negativeLabel")]
            public string NegativeLabel { get; set; }

            /// <summary>ポジティブラベル</summary>
            [JsonProperty("positiveLabel")]
            public string PositiveLabel { get; set; }

            /// <summary>わからないラベル</summary>
            [JsonProperty("unknownLabel")]
            public string UnknownLabel { get; set; }

            /// <summary>わからないの表示</summary>
            [JsonProperty("isShowUnknown")]
            public bool IsShowUnknown { get; set; }

            /// <summary>二択アンケートの選択肢</summary>
            [JsonProperty("choiceLabels")]
            public List<QuestionnaireChoice> ChoiceLabels { get; set; }

            /// <summary>全項目が必須かどうか</summary>
            [JsonProperty("isRequiredFiled"), JsonRequired]
            public bool IsRequiredFiled { get; set; }

            /// <summary>自由記述欄</summary>
            [JsonProperty("freeEntry")]
            public FreeEntry FreeEntry { get; set; }
        }

        /// <summary>
        /// 自由記述欄
        /// </summary>
        [JsonObject("FreeEntry")]
        public class FreeEntry
        {
            /// <summary>自由記述欄件名テキスト</summary>
            [JsonProperty("subject"), JsonRequired]
            public string Subject { get; set; }

            /// <summary>自由記述欄の注釈欄</summary>
            [JsonProperty("note"), JsonRequired]
            public string Note { get; set; }

            /// <summary>自由記述欄表示有無</summary>
            [JsonProperty("isRequiredShown"), JsonRequired]
            public bool IsRequiredShown { get; set; }

            /// <summary>自由記述欄表示確定有無</summary>
            [JsonProperty("isRequiredFiled"), JsonRequired]
            public bool IsRequiredFiled { get; set; }
        }
    }
}
