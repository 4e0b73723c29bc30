/*
 * A lazily built singleton that reads a banner flag and a bundle id from text assets in Resources,
 * sizes buttons and an optional banner from the screen's shorter side, and caches all UI textures
 * by name. The static properties go through Instance, so the first access builds it. Reinit
 * discards it and builds a new one, recomputing every size from the current screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Interface {
	
	#region vars
	protected Dictionary<string, Texture2D> textures;
    public static bool BannerShow;
    
    static Interface instance;
	public float _defaultButtonSizeX;
	public float _defaultButtonSizeY;
	public float _bannerSizeX;
	public float _bannerSizeY;
	
	public static string BundleID;
    #endregion
	
	Interface(){
		
		BannerShow = GetBannerFromFile();
		
		// On a 1920 by 1080 screen the shorter side is 1080, which gives 135-pixel buttons and,
		// with the banner on, a banner height of 168.75.
		float shorterSide = Mathf.Min(Screen.width, Screen.height) ;
		_defaultButtonSizeX = shorterSide / 8;
		_defaultButtonSizeY = shorterSide / 8;
		
		// With the banner off both banner sizes stay 0, so layouts that subtract bannerSizeY leave
		// no space for it.
		if(BannerShow){
			_bannerSizeX = Screen.width;
			_bannerSizeY = shorterSide * 50 / 320;
		}
		
		textures = new Dictionary<string, Texture2D>();
   		LoadResources();
	}
	
		/// <summary>
		/// The static constructor runs before first use, so BundleID is read before any instance
		/// exists.
		/// </summary>
		static Interface()
		{
			SetBundleFromFile();
		}
		
		
		
		static Interface Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Interface();
					return instance;
				}
				else
				{
					return instance;
				}
			}
		}
		
		
		public static float defaultButtonSizeX{
		get{
			return Instance._defaultButtonSizeX ;
		}
	}
	
	public static float defaultButtonSizeY{
		get{
			return Instance._defaultButtonSizeY ;
		}
	}
	
	public static float bannerSizeX{
		get{
			return Instance._bannerSizeX ;
		}
	}
	
	public static float bannerSizeY{
		get{
			return Instance._bannerSizeY;
		}
	}
	
	
	public static bool IsClosable(){
		if(Application.platform == RuntimePlatform.IPhonePlayer ){
			return false;
		}
		else{
			return true;
		}
	}

	#region service
	private static bool GetBannerFromFile(){
		try{
			TextAsset asset = Resources.Load("banner") as TextAsset;
			// A missing asset leaves asset null and the dereference throws; text that bool.Parse
			// rejects also lands in the catch, and both give false.
			return bool.Parse(asset.text);
		}
		catch{
			Debug.LogError("Banner file not found");
			return false;
		}
	}
	
	private static void SetBundleFromFile(){
		
		try{
			TextAsset asset = Resources.Load("bundle") as TextAsset;
			
			// On failure BundleID stays null.
			BundleID = asset.text ;
		}
		
		catch{
			Debug.Log("Can't read bundle id!");
		}
		
	}
	
	public static void Reinit(){
		instance = new Interface();
	}

    private void LoadResources()
    {
        UnityEngine.Object[] all = Resources.LoadAll("Images/Interface/UI");

        // Each loaded object is cast to Texture2D, and Add throws if two textures share a name.
        foreach (Texture2D current in all)
        {
            textures.Add(current.name, current);
        }
    }

    public static Texture2D GetTexture(string name)
    {
        try
        {
            // A missing name throws inside the try and comes back as null with a logged error.
            return Instance.textures[name];
        }
        catch (Exception)
        {
            Debug.LogError("Texture " + name + " not found!");
            return null;
        }

    }
	#endregion
}
