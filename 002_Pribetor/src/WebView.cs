/*
 * Shows web pages in a UniWebView component sized to the screen area of drawArea. Create removes
 * any earlier view, then adds a new component. It works out edge insets from drawArea's corners,
 * sends two custom headers, hooks the load and close events and loads the URL. When a load
 * succeeds, the view is shown, and the back button appears only if the page can go back. Closing
 * through the native back button or OnClickClose destroys the component and hides contents. The
 * uniWebView field is the only state the methods share.
 */
using UnityEngine;

//ウェブビュークラス
public class WebView : SingletonMonoBehaviour<WebView>
{

    /// <summary>
    /// These header names are sent with each request made by Create.
    /// </summary>
    const string X_APP_VERSION = "X-APP-VERSION";
    const string X_OS_VERSION = "X-OS-VERSION";

    //表示エリア
    [Header("描画範囲")]
    [SerializeField]
    RectTransform drawArea;
    //webビュー
    [SerializeField]
    RectTransform webViewTransform;
    //Canvas
    [SerializeField]
    Canvas drawCanvas;
    //中身
    [SerializeField]
    GameObject contents;

    /// <summary>
    /// This is null whenever no page is open; Create, destroyUniWebview and OnClickBackPage check
    /// it.
    /// </summary>
    private UniWebView uniWebView;
    [SerializeField]
    GameObject backBtn;

    //webビューのURLをロードする
    public void Create(string url)
    {
        //すでにuniwebviewをお持ちの場合
        if (uniWebView != null)
        {
            //破壊する
            destroyUniWebview();
        }

        // The back button stays hidden until a load finishes and CanGoBack is true.
        contents.SetActive(true);
        backBtn.SetActive(false);

        //コンポーネントを追加する
        uniWebView = this.gameObject.AddComponent<UniWebView>();

        //mergin
        webViewTransform.offsetMin = new Vector2(0,0);
        // Zero offsets and unit scale make webViewTransform fill its parent.
        webViewTransform.offsetMax = new Vector2(0,0);
        webViewTransform.localScale = new Vector3(1,1,1);

        //描画する
        Vector3[] corners = new Vector3[4];
        // GetWorldCorners fills the array bottom-left, top-left, top-right, bottom-right, so index
        // 0 is bottom-left and index 2 is top-right.
        drawArea.GetWorldCorners(corners);
        // Screen points start at the bottom-left, so point0.y is the bottom gap and Screen.height
        // minus point2.y is the top gap.
        Vector2 point0 = RectTransformUtility.WorldToScreenPoint(drawCanvas.worldCamera, corners[0]);
        Vector2 point2 = RectTransformUtility.WorldToScreenPoint(drawCanvas.worldCamera, corners[2]);

        //スケーリング
        // Width ratio from Unity pixels to UniWebView units, also applied to heights: 1080 px wide
        // at 360 units gives 1/3, so a top gap of 1920-1800 px becomes 40.
        float rateWidth = (float)UniWebViewHelper.screenWidth / Screen.width;

        //ヘッダを設定＆
        uniWebView.SetHeaderField(X_APP_VERSION, "1.5.0");
        uniWebView.SetHeaderField(X_OS_VERSION, SystemInfo.operatingSystem);

        //ユニウェブビューの描画範囲を指定する　top,left,bottom,right
        uniWebView.insets = new UniWebViewEdgeInsets((int)((Screen.height-point2.y) * rateWidth)
        , (int)(point0.x * rateWidth)
        , (int)(point0.y * rateWidth)
        , (int)((Screen.width-point2.x) * rateWidth));

        //表示上の調整
        uniWebView.toolBarShow = false;
        uniWebView.backButtonEnable = true;

        //イベントを設定する
        uniWebView.OnWebViewShouldClose += OnWebViewShouldClose;
        // Both handlers are removed again in destroyUniWebview before the component is destroyed.
        uniWebView.OnLoadComplete += OnLoadComplete;

        //指定したURLをロードする
        uniWebView.Load(url);
    }

    //ネイティブユーザーが戻るボタンを押した場合
    public bool OnWebViewShouldClose(UniWebView webView)
    {
        //webViewを閉じる
        OnClickClose();
        // By this point OnClickClose has already destroyed the component and hidden contents.
        return true;
    }

    //ロード完了時の処理
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
        if (success) {
            //戻るボタン表示処理（URLの中身により左のボタンがクローズか戻るボタンになる）
			if(webView.CanGoBack())
			{
				// Shows the back button only when the loaded page has history to return to.
				backBtn.SetActive(true);
			}
			else
			{
				backBtn.SetActive(false);
			}

            //ウェブビューを表示する
            webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
        } else {
            // After a failed load, Show is not called and contents stays active.
            Debug.LogError("Something wrong in webview loading: " + errorMessage);
        }
    }

    //閉じる処理
    public void OnClickClose()
    {
        Mobcast.Coffee.UI.ButtonEx.SetAsEscapeKeyChecked();

        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);

        //ウェブビューを消す
        destroyUniWebview();
        //ウェブビューの表示オブジェクトを非表示にする
        contents.SetActive(false);
    }

    //ウェブビューを破壊する
    private void destroyUniWebview()
    {
        // The null check lets Create and OnClickClose call this even when no view exists.
        if(uniWebView != null)
        {
            //イベント削除
            uniWebView.OnWebViewShouldClose -= OnWebViewShouldClose;
            uniWebView.OnLoadComplete -= OnLoadComplete;

            //破壊する
            Destroy(this.uniWebView);
            //nullを代入
            uniWebView = null;
        }
    }

    //戻るボタンを押した場合
    public void OnClickBackPage()
    {
        // Does nothing when no page is open.
        if(uniWebView != null)
        {
            //ひとつ前に戻る
            uniWebView.GoBack();
        }
    }
}
