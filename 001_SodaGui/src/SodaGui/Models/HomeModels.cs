/*
 * Small enums used as state values: a network request's outcome, how proxy settings were obtained,
 * the pages of an offline license-registration flow, a star rating and an image timer's progress.
 * Each one's member 0 is None or the first page, so a default-initialized field of these types
 * takes that value.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

using SodaCoreWrapper;
using SodaGui.Utility;

namespace SodaGui.Models
{
    public enum ResponseStatus
    {
        None,
        Success,
        ProxyError,     // プロキシ接続失敗
        IeProxyError,       // IEプロキシ接続失敗
        Failed,     // 予期せぬエラー
    }

    public enum RequestType
    {
        None,
        UseIE,      // Ver4.2.2以前にて、IEで接続(proxy情報取得)をした場合
        UseEnv,     // Ver4.2.3以降にて、アプリケーション設定ファイルからproxy情報を取得した場合
    }

    public enum OfflineRegisterStage
    {
        FootPrintSavePage,      // フットプリント依頼ファイル保存についての画面
        TextDescriptionPage,        // ライセンス発行依頼の記録についての説明画面
        LicenseFileRegisterPage,        // ライセンスファイルの登録画面
        ErrorPage,      // エラー表示時の画面（表示文は適宜ページ格納先で入力）

    }

    public enum StarState
    {
        None,
        Half,
        Full
    }

    public enum ImageTimerState
    {
        None,
        Progress,               // タイマーで表示シーン展開中(ボタン1)
        Done,               // 閲覧後に容量ボタン選択(ボタン2)
    }
}
