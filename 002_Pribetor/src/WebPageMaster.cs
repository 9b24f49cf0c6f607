using UnityEngine;

/// <summary>
/// One asset holds every external page link; each URL defaults to empty until set in the Inspector.
/// </summary>
[CreateAssetMenu (menuName = "WebPageMaster", fileName = "WebPageMaster")]
public class WebPageMaster : ScriptableObject {
	[Header ("公式ページURL")]
	public string urlOfficial = string.Empty;

	[Header ("問い合わせURL")]
	public string urlContactUS = string.Empty;

	[Header ("クレジットURL")]
	public string urlCredit = string.Empty;

	[Header ("特定商取引法URL")]
	public string urlCommercialTransactionsLaw = string.Empty;
	
	[Header ("ストアURL(Android)")]
	[SerializeField] private string urlStoreAndroid = string.Empty;
	/// <summary>
	/// Read-only; exposes the store URL of the platform built for under this name.
	/// </summary>
	public string urlStore {
		get {
#if UNITY_IOS
			return this.urlStoreIos;
#else
			return this.urlStoreAndroid;
#endif
		}
	}

	[Header ("ストアURL(iOS)")]
	[SerializeField] private string urlStoreIos = string.Empty;

	[Header ("利用規約URL")]
	public string urlTermsOfService = string.Empty;

	[Header ("アプリ内お知らせURL")]
	public string urlInfo = string.Empty;
}
