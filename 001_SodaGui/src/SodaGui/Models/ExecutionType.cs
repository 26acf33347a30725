namespace SodaGui.Models
{
    /// <summary>
    /// plugin設定情報の付属情報
    /// </summary>
    public enum PluginItemType
    {
        DropDown,       // selectionsで指定された文字列一覧がドロップダウンリストに設算される
        TextBox,        // 値はテキストボックスに入力

    }

    /// <summary>
    /// plugin設定ダイアログでカラム選択時、IfDataType等から得られた文字列のコンボボックス第一階層に反映する属性情報
    /// </summary>
    public enum PluginItemElement
    {
        FileName,       // 入力ファイル名 (DataElement値が入力ファイル名になる。selectorsに記載したタグ「name」の属性値がファイル名に入る)
        ColumnName,     // カラム名

    }

    /// <summary>
    /// 実行対象
    /// </summary>
    public enum LearningState
    {
        None,
        CalculateDataSetStat,       // 入力データセットの事前解析
        Learning,      // 機械化(学習)
        Evaluator,       // 評価
        Analysis,       // 重要要因
        Done,
    }

    public enum LogKeyName
    {
        UserID,     // ユーザID
        AppFileName,        // アプリ実行ファイル名
        AppVersion,     // アプリバージョン (a.b.c.d形式)
        AppVersionType,     // アプリバージョン種別
        LicenseEndDate,     // ライセンスの有効期限
        ProjectIndex,       // 選択したプロジェクト番号
        ModelIndex,     // 選択したプロジェクトのモデル通し番号
        PredTypeNum,        // 予測タイプ (1:Binary 2:Multi 3:Regression 4:TimeSeries)
        TrainRowNum,        // データの行数
        TrainRowApproxNum,      // データの行数概数
        TrainColNum,        // データの列数
        TrainColApproxNum,      // データの列数概数
        SampleDatasetFlag,      // サンプルの学習データセットを使用
        EvalDataFlag,       // 評価時に別の評価ファイルを使用
        CVFlag,     // 自動分割CVを行った場合1
        TrainEvalTimeSec,       // 学習・評価・分析でかかった時間 [秒]
        SessionTimeMsec,        // 起動してから利用した累積時間 [msec] (ライセンス選択ダイアログ表示後)
        TimeSeriesModelFlag,        // 時系列の場合場合1
        ModelUpdateFlag,        // INSIGHT MODELでModel Operation実施で1
        ModelUpdateResult,      // Model Operationでのアップデート判断結果を書き込む
        ModelUpdateOldSummary,      // 追加前のモデルの精度評価Summary値を出力
        ModelUpdateNewSummary,      // 追加後のモデルの精度評価Summary値を出力
        ModelUpdateOldModelIdx,     // 追加前のモデルでベストモデルだったモデルのModelIdxを保存
        ModelUpdateOldProjectIdx,     // 追加前のモデルでベストモデルだったモデルのProjectIdxを保存
        RangeEvalFlag,      // 評価範囲指定を行った場合1
        RangeEvalParam,     // 評価範囲指定フラグ 1:行数指定 2:期間指定
        ModelLevel,     // ModelLevel (0: Light 1: Standard 2: XG Boost)
        EvalMetricSummary,      // ベースモデル評価のSummary値を出力
        EvalMetricBinAUC,       // 二値分類の評価値(AUC)
        EvalMetricBinAccuracy,      // 二値分類の評価値(accuracy)
        EvalMetricBinPrecision,     // 二値分類の評価値(precision)
        EvalMetricBinRecall,        // 二値分類の評価値(recall)
        EvalMetricBinFmeasure,      // 二値分類の評価値(F-measure)
        EvalMetricMulAccuracy,      // 多値分類の評価値(accuracy)
        EvalMetricMulAvePrecision,      // 多値分類の評価値(Ave. Precision)
        EvalMetricMulAveRecall,     // 多値分類の評価値(Ave. Recall)
        EvalMetricMulAveFmeasure,       // 多値分類の評価値(Ave. F-measure)
        EvalMetricRegMedAE,     // 回帰の評価値(Med_AE)
        EvalMetricRegMedAPE,        // 回帰の評価値(Med_APE)
        EvalMetricRegMAE,       // 回帰の評価値(MAE)
        EvalMetricRegRMSE,      // 回帰の評価値(RMSE)
        EvalMetricRegR2,        // 回帰の評価値(R_2)
        EvalMetricRegTimeSeries,        // 時系列予測予測 TimeLineGraphの最初の精度
        TimeSeriesTimeUnit,     // 時系列タイムスタンプの単位種類 (Year:0 Month:1 Day:2 Hour:3 Minute:4 Others:5)
        TimeSeriesTimeInterval,     // 時系列タイムスタンプ間隔 (1以上の整数)
        TimeSeriesForecastFrom,       // 時系列予測するボリューム数(自動予測判定) 最小値
        TimeSeriesForecastTo,       // 時系列予測するボリューム数(自動予測判定) 最大値
        TimeSeriesBeforeLoadAllFlag,        // 時系列グラフで保持するデータ取得指定 1:自動 2:以降 3:以前 4:以前/以降 5:全部
        TimeSeriesNumSeriesBefore,      // 時系列グラフで描画対象にした以前のデータ数
        TimeSeriesNumSeriesAfter,       // 時系列グラフで描画対象にした以降のデータ数
        TimeSeriesNumEval,      // <時系列予測>グラフ上に表示する時刻情報の総数
        TimeSeriesPredictAutoFlag,                // 時系列予測を自動予測で実施したかどうか
        TrainEvalEstimatedTimeSec,      // 学習・評価・分析の予想所要時間 [秒]
        EstimatedTimeListMsec,       // <学習中>タイムライン上(100軸分割)の各点での所要測定時間と予想時間 [msec]
        NNModelSelectedId,      // 前回利用したライト機械化方式通し番号
        XGBModelSelectedId,      // 前回利用したXG Boost機械化方式通し番号
        UsedLicenseState,       // 利用「している」ライセンス状態   (0:無効 1:年間 2:永久 5:予測 7:予測+Basic31:Enterprise他)
        DetailSettingModeFlag,      // 学習データ変更ウィンドウ・カラム情報を利用したかどうか
        LabelOutFlag,       // IDカラムに1カラム以上カラムが選択されている場合はTrue
        AddPredictionDataFlag,
        AddPredictionReasonsFlag,
        AddPrimaryColumnFlag,
        ModelListOrder,     // Model一覧で利用している一覧順序のTAG番号
        ImbalancedDataFlag,     // 学習データが特定カテゴリに偏っているかどうか
        TargetClassRatio,       // 予測対象カラムのそれぞれの値に対する割合
        KeyColumnChangeFlag,        // 学習データが予測対象カラムが変更されたかどうか
        ExcecFeatureSelectFlag,     // 特徴量作成をONにして実行したかどうか
        ModelExportIDFrom,          // 予測ファイル出力で出力開始したID
        ModelExportIDTo,            // 予測ファイル出力で出力終了したID
        TemplateID,                 // 予測対象を選択した状態で、新規学習を行った場合に選択対象のTemplateIdを保持
        DataPatternID,              // 学習に使った特徴量パターンの番号を保持 0 なし 1 標準パターン 1-6 試験 9-10 頑いるパターン
        DatasetStat,                // 入力データの基本統計量情報 Size, CheckCounts, target_attribute, basicを持つオブジェクトの配列 
        TargetColumnName,           // 予測対象カラム名
        TemplateTargetColumnName,   // 予測対象カラム名( TimeLine用 )
        BaseTimeColumnName,         // 時刻情報カラム名
        JoinOnColumnName,           // 複数ファイルからデータジョインした場合、join-onに指定したカラムが文字列で入る
        CustomWorkFlow,             // Model作成がTemplateIdに依存しない自動作成であった場合null, それ以外は,区切りでAssetタグ内のDescriptionが入る
        UsedColumnIndex,            // カラムのUsed設定を保持した文字列
        AnalysiStat,                // 各機械化の重要要因分析の統計量情報を保持
        LicenseIDPrimary,           // 起動時の利用ライセンス Primaryライセンスの固有番号
        LicenseIDPrimaryPaid,       // 起動時の利用ライセンス Primaryライセンスの固有番号(有料ライセンスのみ)
        IsFavorite,                 // モデルをお気に入り指定したかどうか
        FavoriteModelCount,         // お気に入りのモデル数
        FavoriteDataSetCount,       // お気に入りのDataset数
        TimeSeriesLagFeatureSelectMode,       // 時系列用ラグ特徴量の指定方法(0:自動生成, 1:個別指定)
        LagFeatureIndividualColumns,       // ラグ特徴量で個別指定したカラム名を複数何行
        ExistLagFeatureColumn,       // ラグ特徴量カラムの有無
        IsPredictionInterval,       // 予測時にcredible_interval orがTRUEのカラムが存在するかどうか
        ModelFolderName,        // モデルフォルダの物理名
        DatasetStatSimple,      // 入力データの基本統計量情報 Size, basicを持つオブジェクトの配列 
        InternalLicenseKey,     // 内製タグ情報を参照して、内製ライセンスが登録されているかを記録する
        AccuracyAdviceList,     // アドバイス情報、アドバイスリスト
        IsPredictionIntervalEnabled,      // 予測区間出力が有効かどうか
        IsInAppHelpOpend,       // ヘルプを開いた回数
        InAppHelpWindowOffset,
        InAppHelpWindowSize,
        CreateSlideModelDescription,        // 作成スライド情報 初回
        CreateSlideBizProblem,              // 作成スライド情報 課題
        CreateSlideUsage,                   // 作成スライド情報 活用方法
        CreateSlidePhase,                   // 作成スライド情報 段階
        CreateSlideDocumentID,              // 作成スライド情報 番号
        InsightIndex,
        InsightName,
        InsightDescription,
        InsightFolderIndex,
        InsightFolderName,
        InsightFolderDescription,
        InsightExportSetting,
        InsightDataStat,
        InsightResult,
        AccuracyAdviceBackups,             // アドバイス情報2
    }

    /// <summary>
    /// 予測での、学習で利用したカラムが存在しない・合致しない場合に、どう処理をするか指定する
    /// </summary>
    public enum SelectedDatasetCreateMode
    {
        /// <summary>
        /// モデルに登録されている同等名・位置にあるカラムを採用する
        /// </summary>
        Template,
        /// <summary>
        /// ユーザーがカラムを選択してデータセットを生成する
        /// </summary>
        Custom,
    }
}
