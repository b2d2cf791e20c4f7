/*
 * Bridges Unity to a native Android handler object. Start fetches the current activity and then
 * replaces it in jo with the handler's static instance. Each public command method fetches that
 * instance again before invoking one named Java method, passing through a bool or string where it
 * takes one. Earned coins arrive as text in coinsResponseListener, which credits and saves them
 * through GameManager. SharedInstance finds the scene's component lazily, and DontDestroyOnLoad
 * keeps it alive across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokketDemo : MonoBehaviour {

	// object for calling the Android native java method.
	AndroidJavaClass jc;
	AndroidJavaObject jo;

	public int coinsEarned;
	public bool showadsorNot;
	private float randomvalue;
	public bool showCoinsEarnedPopup;


	/// <summary>
	/// Cached result of the scene search; it stays null until SharedInstance first finds a
	/// PokketDemo.
	/// </summary>
	private static PokketDemo _instance=null;

	public static PokketDemo SharedInstance
	{
		get
		{
			// FindObjectOfType runs only while the cache is empty; if no PokketDemo is in the
			// scene, it returns null and the next call searches again.
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(PokketDemo)) as PokketDemo;
			}
			return _instance;
		}
	}
	// Use this for initialization
	void Awake()
	{
	}
	void Start () {

		DontDestroyOnLoad (this.gameObject);

		jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );

		// jo holds the activity only until the handler instance replaces it just below.
		jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" ); // first call to native android.

		// The using block disposes only the class reference after the static call; the instance
		// returned into jo stays usable afterwards.
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
			
		}


		// coinsEarned holds just the last reported amount, not a running total.
		coinsEarned=0;
	} 

	public void coinsResponseListener(string coinsEarned1)
	{
		print("coins Earned player"+coinsEarned1);
		// int.Parse throws on text that is not a whole number, such as "12.5" or an empty string;
		// then nothing is added to the purse or saved.
		coinsEarned=int.Parse(coinsEarned1);
		// The parsed value overwrites coinsEarned before it is credited, so a report of "30" adds
		// 30 to the purse whatever the field held before.
		GameManager.AddCoinPurse(coinsEarned, true);
		GameManager.SaveGame();
	}





	public void GetFreeCoinsFromPokket()
	{
		
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("getfreecoinsFromPokkt");
	}

	public void GetPendingCoinsFromPokket()
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("getPendingCoinsFromPokkt");
	}

	public void GetVideo()
	{
		
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("getVideo");
	}

	/// <summary>
	/// The C# bool is passed to the Java method as a boolean argument.
	/// </summary>
	public void setTheSkipVideo(bool setSkiporNot)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setSkipVideoorNot",setSkiporNot);
	}

	public void GetVideoIncent()
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("getVideoNonIncent");
	}

	public void getVideoWithoutIntent()
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("getVideoWithoutIntent");
	}

	/// <summary>
	/// Each string setter forwards its argument unchanged, with no checks, to the Java method of
	/// the same name.
	/// </summary>
	public void setTheAge (string age)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheAge",age);
	}

	public void setTheBirthday (string birthdayvalue)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheBirthday",birthdayvalue);
	}

	public void setTheContent_type (string contentType)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheContent_type",contentType);
	}

	public void setTheEducation_Information (string educationType)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheEducation_Information",educationType);
	}

	public void setTheEmployment_Status (string empStatus)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheEmployment_Status",empStatus);
	}

	public void setTheFacebook_ID (string fbID)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheFacebook_ID",fbID);
	}

	public void setTheLocation (string location)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheLocation",location);
	}

	public void setTheMarital_Status (string maritalStatus)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheMarital_Status",maritalStatus);
	}

	public void setTheName (string name)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheName",name);
	}

	public void setTheNationality (string nationality)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheNationality",nationality);
	}

	public void setSex (string sex)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setSex",sex);
	}

	public void setTheTwitter_Handle (string twitter_handle)
	{
		using(AndroidJavaClass CG = new AndroidJavaClass("com.pelrera.PelreRaMovies.PokktManagerHandler"))
		{
			jo = CG.CallStatic<AndroidJavaObject>("instance");
		}
		
		jo.Call("setTheTwitter_Handle",twitter_handle);
	}








	/// <summary>
	/// Unlike the other calls, this one reuses jo without fetching the handler again, so it needs
	/// Start or an earlier command to have set jo; before that jo is null and the call throws.
	/// </summary>
	public  bool getIsVideoAvailable()
	{

		return jo.Call<bool>("isVideoAvailablePokkt");
		
	}

	
	void OnGUI()
	{
	}


}
