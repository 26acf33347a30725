using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace SodaCoreWrapper
{
    #region kSodaDataProcBuilder

    #region enum DataProcPolicyIDs

    /// <summary>データ処理方針</summary>
    public enum DataProcPolicyIDs
    {
        /// <summary> カスタム評価用データの使用</summary>
        UseCustomEvalData = 0x1,

        /// <summary> データの自動切り分け評価</summary>
        AutoPickingEvalData = 0x2,

        /// <summary> 指定範囲のデータ切り分け</summary>
        RangePickingEvalData = 0x3
    }

    #endregion

    #region enum LearnModelType

    /// <summary>学習モデルの種類</summary>
    public enum LearnModelType
    {
        /// <summary> 学習モデル不正</summary>
        kType_Unavailable = -1,

        /// <summary> 分類モデル</summary>
        kType_Classify = 1,

        /// <summary> 多クラス分類モデル</summary>
        kType_MultiClassify = 2,

        /// <summary> 回帰モデル</summary>
        kType_Regression = 3,

        /// <summary> 時系列回帰モデル</summary>
        kType_TimeRegression = 4

    } // enum LearnModelType

    #endregion

    #endregion kSodaDataProcBuilder

    #region kSodaModelMgr

    #region enum EvalResultType

    /// <summary> 評価結果情報のフラグ</summary>
    public enum EvalResultType
    {
        /// <summary> 通常評価結果情報</summary>
        kNormalResult = 0x01,

        /// <summary> 相互運用情報（性能比較結果を含む）</summary>
        kComparationResult = 0x02

    } // enum EvalResultType

    #endregion

    #region enum PluginRunFlagIDs

    /// <summary> 動作状態フラグ</summary>
    public enum PluginRunFlagIDs : uint
    {
        /// <summary> 不明な動作状態</summary>
        Unspecified = 0,

        /// <summary> 学習中</summary>
        Learning = 0x00000001,

        /// <summary> 評価中</summary>
        Evaluation = 0x00000002,

        /// <summary> 予測中</summary>
        Prediction = 0x00000004,

        /// <summary> プレビュー実行中</summary>
        Preview = 0x00000008,
    }

    #endregion

    #region enum AnalysisResultType

    /// <summary> データ分析情報のフラグ</summary>
    public enum AnalysisResultType
    {
        /// <summary> 通常データ分析情報</summary>
        kNormalResult = 0x01,

        /// <summary> 相互運用情報（性能比較結果を含む）</summary>
        kComparationResult = 0x02

    } // enum AnalysisResultType

    #endregion

    #endregion kSodaModelMgr

    #region kSodaUtility

    #region interface IAsyncTaskProxy

    /// <summary>SDK内で行われる非同期処理結果を示すインターフェースです。</summary>
    public interface IAsyncTaskProxy
    {
        /// <summary>SDK内で行われる非同期処理にキャンセル要求を通知します。</summary>
        void Cancel();

        /// <summary>SDK内で行われる非同期処理に中断要求を通知します。</summary>
        void Interrupt();

        /// <summary>SDK内で行われる非同期処理にキャンセルが要求されているかを確認します。</summary>
        /// <returns>キャンセルが要求されている場合にtrueを返します。</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsCancelRequested();

        /// <summary>SDK内で行われる非同期処理に中断が要求されているかを確認します。</summary>
        /// <returns>中断が要求されている場合にtrueを返します。</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsInterruptRequested();

        /// <summary>SDK内で行われる非同期処理の状態を取得します。</summary>
        /// <param name="millisec">待機時間(ミリ秒)</param>
        /// <returns>SDK内で行われる非同期処理へのステータス。</returns>
        WaitResult WaitFor(uint millisec);

        /// <summary>SDK内で行われる非同期処理へのステータスを表します。</summary>
        public enum WaitResult
        {
            /// <summary>タスクが完了しなかった場合</summary>
            WaitTimeOut,

            /// <summary>タスクが完了</summary>
            WaitComplete,
        }

    } // interface IAsyncTaskProxy

    #endregion

    #region enum FinishStatus

    public enum FinishStatus
    {
        Normal = 0,
        Interrupted = 1,
        Canceled = 2
    }

    #endregion

    #endregion kSodaUtility

    #region kSodaCore

    #region kSodaApp

    #region enum LicPermFlag

    /// <summary>利用権限を表すフラグ</summary>
    public enum LicPermFlag : uint
    {
        /// <summary>権限なし</summary>
        None = 0,
        /// <summary>機能無限定</summary>
        ANY = 0x0001,
        /// <summary>学習権限</summary>
        LP_Training = 0x0002,
        /// <summary>予測権限</summary>
        LP_Predict = 0x0004,
        /// <summary>前処理作成権限</summary>
        LP_ProcCreate = 0x0008,
        /// <summary>前処理実行権限</summary>
        LP_ProcRun = 0x0010,
        /// <summary>H2O 権限</summary>
        H2O = 0x0020,
        /// <summary>モデル生成権限</summary>
        LP_ModelGen = LP_Training | LP_Predict,
        /// <summary>前処理実行権限</summary>
        LP_DataPrep = LP_ProcCreate | LP_ProcRun,
        /// <summary>学習また前処理実行</summary>
        LP_ALL = LP_ModelGen | LP_DataPrep,

        /// <summary>学習権限</summary>
        ModelLearn = ANY | LP_Training,
        /// <summary>予測権限</summary>
        ModelPredict = ANY | LP_Predict,
        /// <summary>前処理作成権限</summary>
        PrepCreate = ANY | LP_ProcCreate,
        /// <summary>前処理実行権限</summary>
        PrepRun = ANY | LP_ProcRun,
        /// <summary>モデル生成権限</summary>
        ModelGen = ModelLearn | ModelPredict,
        /// <summary>前処理実行権限</summary>
        DataPrep = PrepCreate | PrepRun,
        /// <summary>学習また前処理実行</summary>
        ALL = ModelGen | DataPrep
    }

    #endregion

    #region enum LimitFlag

    /// <summary>機能制限用の使用回数</summary>
    public enum LimitFlag : uint
    {
        /// <summary>制限なし</summary>
        None = 0,
        /// <summary>予測実行回数</summary>
        PredictCount = 1,
        ALL = 0xffffffff
    }

    #endregion

    #region enum ProcessStates

    /// <summary>
    /// 状態
    /// </summary>
    public enum ProcessStates
    {
        /// <summary> 不明</summary>
        NotSpecified = -1,

        /// <summary> 未実行</summary>
        NotStarted = 0,

        /// <summary> 実行中</summary>
        Processing = 1,

        /// <summary> 実行終了 </summary>
        Completed = 2
    }

    #endregion

    #region enum ProcessContentBuildModeIDs

    /// <summary>
    /// Content構築方法
    /// </summary>
    public enum ProcessContentBuildModeIDs
    {
        /// <summary> テンプレートウィザード</summary>
        TemplateWizard,

        /// <summary> カスタムモード</summary>
        CustomMode
    }

    #endregion

    #endregion kSodaApp

    #endregion kSodaCore

    #region kSodaLicManager

    #region enum LicenseType

    /// <summary>
    /// ライセンスの種別
    /// </summary>
    public enum LicenseType
    {
        /// <summary>不定</summary>
        Unspecified = -1,
        /// <summary>通常ライセンス</summary>
        Normal = 0,
        /// <summary>作業ライセンス</summary>
        Trial = 1
    }

    #endregion

    #region enum LicTypeSelectFlag

    public enum LicTypeSelectFlag : uint
    {
        None = 0,
        Trial = 0x00000001,
        Normal = 0x00000002,
        Both = Trial | Normal
    }

    #endregion

    #region enum LockCriteria

    /// <summary>
    /// ライセンスロック機能に使用する基準の定義
    /// </summary>
    public enum LockCriteria : uint
    {
        /// <summary>不定</summary>
        None = 0,
        //standard criterions
        /// <summary>ID-Prom上の情報を使用</summary>
        IDProm = 0x00000001,
        /// <summary>ComputerNameより決定したコンピュータのIPアドレス</summary>
        IPAddress = 0x00000002,
        /// <summary>ディスクＩＤを使用</summary>
        DiskID = 0x00000004,
        /// <summary>ComputerNameより決定したホスト名</summary>
        HostName = 0x00000008,
        EthernetAddress = 0x00000010,
        /// <summary>CPU情報を基にした計算機IDを使用</summary>
        ComputerIDKey = 0x00000020,
        /// <summary>HD上のシリアル番号</summary>
        HardDiskSerial = 0x00000800,
        /// <summary>CPU Informationの文字列</summary>
        CPUInfoString = 0x00001000,
        /// <summary>UUID</summary>
        Uuid = 0x00002000,

        /// <summary>任意のキーで使用可能な基準</summary>
        Custom = 0x00000100,

        /// <summary>使用可能な任意のキーで使用可能な基準</summary>
        ExtendedCustom = 0x00000400,

        /// <summary>デフォルトの指定</summary>
        CoreDefault = DiskID | ExtendedCustom,
    }

    #endregion

    #region enum ProxyType

    public enum ProxyType
    {
        NoProxy = 0,
        NamedProxy = 1,
        EnvValue = 2,
        AutoProxy = 3
    }

    #endregion

    #endregion kSodaLicManager

    #region kSodaPluginManager

    #region enum SodaAppType

    /// <summary>アプリケーションのタイプを示します。</summary>
    public enum SodaAppType : uint
    {
        /// <summary> 不明</summary>
        None = 0,

        /// <summary> コンソールアプリケーション</summary>
        Console = 0x00000001,

        Graphical = 0x00000002,

        /// <summary> 前面にウィンドウを表示するコンソールアプリケーション</summary>
        Both = Console | Graphical
    }

    #endregion enum SodaAppType

    #region enum LeanabilityFlags

    public enum LeanabilityFlags
    {
        kNothing = 0,
        kClassify = 1,
        kMultiClassify = 2,
        kRegression = 4,
        kTimeRegression = 4
    }

    #endregion

    #region enum CVFoldFlags

    public enum CVFoldConstants
    {
        ForceCV = -1,
        AutoCV = 0,
        NoCV = 1
    }

    #endregion

    #endregion kSodaPluginManager

    #region kSodaNotify

    #region enum CoreNotifyTypeIDs

    /// <summary>通知種別フラグ</summary>
    public enum CoreNotifyTypeIDs
    {
        /// <summary>
        /// 通知しない
        /// </summary>
        kIDNone = 0,

        /// <summary>
        /// メッセージ通知
        /// </summary>
        kIDMessage  = 0x00000001,

        /// <summary>
        /// 実行状態通知
        /// </summary>
        kIDState    = 0x00000002,

        /// <summary>
        /// 進捗状態通知
        /// </summary>
        kIDProgress = 0x00000004,

        /// <summary>
        /// 全ての通知
        /// </summary>
        kIDALL = -1
    }
    #endregion

    #region enum CoreNotifyStateTypeIDs

    /// <summary>通知種別フラグ</summary>
    public enum CoreNotifyStateTypeIDs
    {
        /// <summary>
        /// State情報なし
        /// </summary>
        kNone         = 0,

        /// <summary>
        /// 処理開始イベント
        /// </summary>
        kEvent_Start  = 0x0100,

        /// <summary>
        /// 処理終了イベント
        /// </summary>
        kEvent_End    = 0x0200,

        /// <summary>
        /// イベント情報を抽出するマスク
        /// </summary>
        kEvent_Mask = 0xFF00,

        /// <summary>
        /// キャンセルフラグ
        /// </summary>
        kInfo_Cancel  = 0x00000001,

        /// <summary>
        /// 中断フラグ
        /// </summary>
        kInfo_Abort   = 0x00000002,

        /// <summary>
        /// 付加情報を抽出するマスク
        /// </summary>
        kInfo_Mask = 0x000000FF,

        /// <summary>
        /// Start state
        /// </summary>
        kStBegin      = kEvent_Start,

        /// <summary>
        /// Finished state
        /// </summary>
        kStFinished   = kEvent_End,

        /// <summary>
        /// Cancelling state
        /// This state is not acutual data state. This is just convenience state for was that want to know cancellation.
        /// </summary>
        kStCanceling  = kStBegin | kInfo_Cancel,

        /// <summary>
        /// Aborting state
        /// This state is not acutual data state. This is just convenience state for was that want to know cancellation.
        /// </summary>
        kStAborting   = kStBegin | kInfo_Abort,

        /// <summary>
        /// Canceled state
        /// </summary>
        kStCanceled   = kStFinished | kInfo_Cancel,

        /// <summary>
        /// Aborted state
        /// </summary>
        kStAborted    = kStFinished | kInfo_Abort
    }
    #endregion

    #region enum CoreNotifyMessageIDs

    /// <summary>メッセージ種別</summary>
    public enum CoreNotifyMessageIDs
    {
        kIDClassificationStart              = 95,
        kIDRegressionStart                  = 96,
        kIDTimeLineRegressionStart          = 97,

        kIDSubLearningStart                 = 103,
        kIDSubLearningFinish                = 104,

        kIDFristNNModelLearningStart        = 100,
        kIDNNModelLearningStart             = 105,
        kIDNNModelLearningFinish            = 106,
        kIDNNTimeModelLearningStart         = 120,
        kIDNNTimeModelLearningFinish        = 121,
        kIDNNModelSelected                  = 107,

        kIDFirstXGBModelLearningStart       =  99,
        kIDFirstTimeXGBModelLearningStart   = 101,
        kIDXGBModelLearningStart            = 108,
        kIDXGBModelLearningFinish           = 109,
        kIDTimeXGBModelLearningStart        = 114,
        kIDTimeXGBModelLearningFinish       = 115,
        kIDXGBModelSelected                 = 110,
        kIDTimeXGBModelSelected             = 116,

        kIDTimeLinearModelLearningStart     = 117,
        kIDTimeLinearModelLearningFinish    = 118,

        kIDFirstLinearModelLearningStart    =  98,
        kIDLinearModelLearningStart         = 111,
        kIDLinearModelLearningFinish        = 112,
        kIDLinearModelSelected              = 113,

        kIDTimeXGBLongLearningTimeNotification = 122,

        kIDSearchTimeXGBCrossValidation     = 123,

        /**************************下記IDは、SDK用のIDです******************************************************/
        kIDDataSplitStart                   = 201,
        kIDDataSplitFinish                  = 202,
        kIDTimeEstimationStart              = 301,
        kIDTimeEstimationFinish             = 302,

        kIDDataSplitCVInfo                  = 304,
        kIDDataTimeBasedSplitInfo           = 310,
        kIDTimeAllDataInfo                  = 311,
        /// CV数
        kIDDataSplitCVNumberInfo            = 305,
        /// CV番号
        kIDDataSplitCVIDInfo                = 306,
        kIDDataSplitAllDataInfo             = 307,
        kIDDataEvaluationFileSet            = 308,

        kIDDataLargeSizeInfo                = 309,

        kIDFeatureVectorCreationStart       = 401,
        kIDFeatureVectorCreationFinish      = 402,

        kIDTargetColumnName                 = 403,
        kIDTimeLineIsDataOrder              = 405,
        kIDTimeLineColumnName               = 404,

        kIDForecastSeriesColumnName         = 406,

        kIDColumnStatInfo                   = 407,
        kIDFeatureVectorCration             = 408,

        kIDCreateAdditionalTimeFeatureColumn = 410,
        kIDCreateAddicionalTimeFeatureStart  = 411,
        kIDCreateAddicionalTimeFeatureFinish = 412,

        kIDCreateAdditionalTargetFeatureColumn = 413,
        kIDCreateAddicionalTargetFeatureStart  = 414,
        kIDCreateAddicionalTargetFeatureFinish = 415,

        kIDDataTotalNum                     = 409,

        kIDEvaluationStart                  = 501,
        kIDEvaluationFinish                 = 502,
        kIDTimeModelProgressRatio           = 119,

        kIDEvaluationForecastTimingStart    = 507,

        kIDAnaysisStart                     = 503,
        kIDAnalysisFinish                   = 504,
        kIDAdviceCreationStart              = 505,
        kIDAdviceCreationFinish             = 506,
        kIDLearningStart                    = 601,
        kIDLearningFinish                   = 602,
        kIDTimeXGBModelLearningSuccess      = 703,
        kIDTimeXGBModelLearningFailed       = 704,

        kIDDataConcatEstimationStart        = 801,
        kIDDataConcatEstimationFinish       = 802,
        kIDDataConcatCalcStatStart          = 811,
        kIDDataConcatCalcStatFinish         = 812,
        kIDDataConcatJoinTablesStart        = 813,
        kIDDataConcatJoinTablesFinish       = 814,
        kIDDataConcatFeatureSelectStart     = 815,
        kIDDataConcatFeatureSelectFinish    = 816,
        kIDDataConcatMakeSelectedDataStart  = 817,
        kIDDataConcatMakeSelectedDataFinish = 818,

        kIDDaaAdviceGenerationStart        = 901,
        kIDDaaAdviceGenerationFinish       = 902
    }

    #endregion enum CoreNotifyMessageIDs

    #region enum CoreOperationIDs

    /// <summary>
    /// Message Targets
    /// </summary>
    public enum CoreOperationIDs
    {
        kOpPrepare                  = 0x00000100,
        kOpFileSep                  = 0x00000200,
        kOpEstimate                 = 0x00000300,
        kOpReadCol                  = 0x00000400,
        kOpCalcStat                 = 0x00000500,
        kOpLearning                 = 0x00000600,
        kOpEval                     = 0x00000700,
        kOpAnalysis                 = 0x00000800,
        kOpPredict                  = 0x00000900


    }  // enum CoreMessageIDs

    #endregion enum CoreOperationIDs

    #endregion kSodaNotify

    #region kSodaTaskContext

    #region enum CorePropertyTypeIDs

    /// <summary>
    /// Property value typesname
    /// </summary>
    public enum CorePropertyTypeIDs
    {
        kNone = 0,
        kInt32 = 1,
        kUInt32 = 2,
        kInt64 = 3,
        kUInt64 = 4,
        kFloat = 5,
        kDouble = 6,
        kCoreStr = 7,
        kPropertySetList = 8,
        kBool = 9,
        kMisc = 100,
    } // enum CorePropertyTypeIDs

    #endregion enum CorePropertyTypeIDs

    #region enum LearnConfigFlags

    /// <summary>学習オプション</summary>
    public enum LearnConfigFlags
    {
        /// <summary>
        /// なし
        /// </summary>
        kNone           = 0,

        /// <summary>
        /// 説明力分析を省略
        /// </summary>
        kOmitAnalysis           = 0x00000001, // as bool

        /// <summary>
        /// 予測値の上下限値推定
        /// </summary>
        kPredictInterval        = 0x00000002, // as bool
    }
    #endregion

    #region enum PredictionConfigFlagIDs

    /// <summary>予測時のオプション</summary>
    public enum PredictionConfigFlagIDs
    {
        /// <summary>
        /// なし
        /// </summary>
        None        = 0,

        /// <summary>
        /// 追記分のみの予測結果を返す
        /// </summary>
        AppendRow   = 0x00000001,

        /// <summary>
        /// 追記予測結果にラベルを付加する
        /// </summary>
        LabelOut    = 0x00000002,

        /// <summary>
        /// 予測時にモデル内の前処理を使用する
        /// </summary>
        Embeded     = 0x00000008,

        /// <summary>
        /// 予測結果にIDが付与された場合にそれを除き、残りをデータを予測に使う
        /// </summary>
        OmitID      = 0x00000004,

        /// <summary>
        /// 切り分けて予測算出を実施し、その中間結果を削除する
        /// </summary>
        OmitCI      = 0x00000010,

        /// <summary>
        /// 既定の値
        /// </summary>
        Default     = AppendRow | OmitID
    };
    #endregion

    #region enum PredictEstimationTypeFlags

    /// <summary>予測時のオプション</summary>
    public enum PredictEstimationTypeFlags
    {
        None = 0,
        Target = 1,
        TargetWithReason = 2,
        /// <summary> 両方</summary>
        Both = Target | TargetWithReason
    };
    #endregion

    #region enum InternalEstimationIndex
    /// <summary>Index to Estimation</summary>
    public enum CoreEstimationIndex
    {
        /// <summary>
        /// Stat calc
        /// </summary>
        kCalcDataSetStat,

        /// <summary>
        /// Learn
        /// </summary>
        kLearn,

        /// <summary>
        /// Cross-evaluation
        /// </summary>
        kEvaluation,

        /// <summary>
        /// Analysis
        /// </summary>
        kAnalysis,

        /// <summary>
        /// Advisor
        /// </summary>
        kAdvice,

        /// <summary>
        /// Prediction
        /// </summary>
        kPrediction,

        /// <summary>
        /// Prediction with reason
        /// </summary>
        kPredictWithReason,

        /// <summary>
        /// Data split
        /// </summary>
        kDataSplit,

        /// <summary>
        /// Datasets concat process
        /// </summary>
        kDataSetConcat,

        kMax = 11,
    };
    #endregion

    #region enum DataMuxFlags

    /// <summary>
    /// Data Multiplexer Flags
    /// </summary>
    public enum DataMuxFlags
    {
        /// <summary>
        /// None specified
        /// </summary>
        kNone = 0,

        /// <summary>
        /// Reuse old data on learning
        /// </summary>
        kUseOldTrainData = 1
    }
    #endregion

    #region enum OutputFileFormat

    public enum OutputFileFormat
    {
        Default = 0,
        CSV = 1,
        TSV = 2
    }

    #endregion

    #endregion kSodaTaskContext

    #region kSodaDataAnalyzer

    #region enum DataPatternIDs

    /// <summary>
    /// Data pattern definition
    /// </summary>
    public enum DataPatternIDs
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Single
        /// </summary>
        Single,

        /// <summary>
        /// Double
        /// </summary>
        Double,

        /// <summary>
        /// Transposed Double
        /// </summary>
        Transpose,

        MatrixSeriesTime,

        MatrixTimeSeries,
        
    } // enum DataPatternIDs

    #endregion enum DataPatternIDs

    #region enum JoinRelationTypeIDs

    /// <summary> Join relation type</summary>
    public enum JoinRelationTypeIDs
    {
        ///<summary> Undefined</summary>
        Undefined = 0,
        ///<summary> One to one</summary>
        One_One,
        ///<summary> One to N</summary>
        One_N,
        ///<summary> N to one</summary>
        N_One,
        ///<summary> N to M</summary>
        N_M,
    }
    #endregion

    #region enum ColumnUsage

    public enum ColumnUsage : uint
    {
        /// <summary>Normal column</summary>
        NormalColumn = 0,

        /// <summary>Target column</summary>
        TargetColumn = 0x00000001,

        /// <summary>TimeStamp ID column</summary>
        TimeStampIdColumn = 0x00000002,

        /// <summary>TimeLine column</summary>
        TimeLineColumn = 0x00000003,

        /// <summary>ForecastSeries column</summary>
        ForecastSeriesColumn = 0x00000004,

        /// <summary>Excluded column (left out of the GUI column lists)</summary>
        Excluded = 0x00000005,
    }
    #endregion

    #endregion kSodaDataAnalyzer
} // SodaCoreWrapper
