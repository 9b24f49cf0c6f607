/*
 * Holds build-wide constants for versions, server paths and service keys, and builds download URIs
 * from them. Download paths put a list version into a {0} slot between the asset bundle root and
 * the platform folder. So version 3 gives root/3/Android for data and
 * root/3/Android/version_list.dat for the file list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
	
public static class EnvironmentManager {
	public const string bundleVersion						= "1.5.0";
	public const string buildVersion						= "1.5.0";
	private const string serverEnviroment 					= "prod";
	private const string assetbundleDirectory 				= "AB";
	private const string infoDirectory 						= "INFO";
	private const string Platform 							= "Android";
	private const string AppCode							= "lumines" ;
	private const string ServerBaseUrl 						= "https://cdn.example/";
	private const string AssetBundleUrl 					= "https://cdn.example" + "/" + "AB";
	private const string DownloadBaseUrl					= AssetBundleUrl + "/" + "{0}" + "/" + Platform;
	private const string DownloadListUrl					= AssetBundleUrl + "/" + "{0}" + "/" + Platform + "/" + "version_list.dat";
	/// <summary>
	/// App code and bundle version are joined with no separator, so the path ends in the app code
	/// followed directly by 1.5.0.
	/// </summary>
	public const string VersionPath							= AssetBundleUrl + "/" + AppCode + bundleVersion;
	public const string UpdateNewsTimePath					= "https://cdn.example" + "/" + infoDirectory + "/" + "update_news_time.txt" ;


	public const string IAPPublicKey	                    = "YOUR_IAP_PUBLIC_KEY";
	public const string AppKey								= "I";

	public const string	UnityProjectIdNational					= "YOUR_UNITY_PROJECT_ID_NATIONAL";
	public const string	UnityProjectIdGlobal					= "YOUR_UNITY_PROJECT_ID_GLOBAL";
	public const string	UnityProjectIdInternational				= "YOUR_UNITY_PROJECT_ID_INTERNATIONAL";
	public const string	UnityProjectIdNeo						= "YOUR_UNITY_PROJECT_ID_NEO";


	public static bool Initialize () {
		return true;
	}

	public static string GetDownloadFileListURI( int listVersion ) {
		return string.Format( DownloadListUrl, listVersion );
	}

	public static string GetDownloadDataBaseUri( int listVersion ) {
		return string.Format( DownloadBaseUrl, listVersion );
	}

	/// <summary>
	/// True only when the running app's bundle identifier equals the one fixed string below.
	/// </summary>
	public static bool IsProdBundleIdentifier() {
		if( Application.bundleIdentifier == "com.example.game.intl" ) {
			return true;
		}
		return false;
	}

}
