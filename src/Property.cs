/*
 * Holds global build settings as static fields: bundle identifier, API base URLs, save version,
 * language, analytics and debug flags, and screen size. The static constructor runs init, which
 * swaps in release values when release is set: the production API URL, analytics on, debug output
 * off and a different save version. Changing release later only takes effect if init is called
 * again.
 */
using System.Security.Cryptography;
using UnityEngine;

public static class Property
{
	////////////////////////////////////////////////
	/// Version管理
	////////////////////////////////////////////////

	//! iosのBundleIdentifier
	public static string BundleIdentifier = "jp.brarovik.enflycatch";
	public static bool enBinary = true;
	public static string enIdentifier = "jp.brarovik.enflycatch";
	
	////////////////////////////////////////////////
	/// API管理
	////////////////////////////////////////////////

	//! DEVELOPMENTのURL
	public static string DEVELOPMENT_API_URL = "http://stg.game-api.example/";

	//! PRODUCTIONのURL
	public static string PRODUCTION_API_URL = "http://game-api.example/";
	
	////////////////////////////////////////////////
	/// MASTER管理
	////////////////////////////////////////////////
	
	//! Saveデータのバージョン
	public static string SAVE_VERSION = "10011";
	
	////////////////////////////////////////////////
	/// WAYA管理
	////////////////////////////////////////////////
	
	//! リリースフラグ
	public static bool release = true;
	
	////////////////////////////////////////////////
	/// Initialize関係
	////////////////////////////////////////////////
	
	//! システム言語を取る
	public static SystemLanguage language = SystemLanguage.English;
	//! 対象言語
	public static SystemLanguage targetLanguage = SystemLanguage.English;
	//! 定義中の言語
	public static int LanguageIndex = 1;
	//! アナリティクスフラグ
	public static bool analytics = false;
	//! 一括Open/Closeフラグ
	public static bool debugMax = false;
	//! Log表示フラグ
	public static bool debugLog = true;
	//! ScreenSize
	public static Vector3 screen = new Vector3(480, 800, 0);
	//! Api先URL
	public static string ApiUrl = DEVELOPMENT_API_URL;

	/// <summary>
	/// Static field initializers run before this body, so init sees the defaults and then
	/// overwrites them; ApiUrl, for example, starts as the development URL.
	/// </summary>
	static Property(){init();}
	
	//! 現在のsaveバージョン取得
	public static string SaveVersion(){return SAVE_VERSION+"_";}

	//! 初期化
	public static void init()
	{
		// In a release build SAVE_VERSION becomes "9999", so SaveVersion returns "9999_".
		if(release)
		{
			SAVE_VERSION = "9999";
			analytics = true;
			debugMax = false;
			debugLog = false;
			ApiUrl = PRODUCTION_API_URL;

			// enBinary only matters in release builds, where it replaces the bundle identifier
			// with enIdentifier.
			if(enBinary)
			{
				BundleIdentifier = enIdentifier;
			}
				
		}
	}
}
