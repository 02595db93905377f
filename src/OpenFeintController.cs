/*
 * Keeps one OpenFeint controller alive across scene loads. Start creates the facade only when the
 * product enables OpenFeint. It then initialises the facade only outside the editor, when no user
 * is logged in and it is not yet initialised. Score reports and the dashboard use the leaderboard
 * ID from ProductInfo. Each call checks the product flag and facade state first, so calls made
 * before Start do nothing.
 */
using UnityEngine;


public class OpenFeintController : MonoBehaviour
{
	private const string openFeintAppName = "Trial Xtreme 2";
	private const string openFeintKey = "YOUR_OPENFEINT_KEY";
	private const string openFeintSecret = "YOUR_OPENFEINT_SECRET";
	private const string openFeintId = "YOUR_OPENFEINT_APP_ID";
	private static OpenFeintFacade facade;
	public static OpenFeintController _instance = null;
	
	public static OpenFeintController Instance
	{
		get
		{
			return _instance;
		}
	}
	
	/// <summary>
	/// The first instance survives scene loads. Any later copy destroys its whole GameObject, so
	/// only one controller stays.
	/// </summary>
	protected void  Awake()
	{
		if(!_instance)
		{
			_instance = this;
			GameObject.DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public static string openFeintLeaderboard
	{
		get
		{
			return ProductInfo.Instance.openFeintID;
		}
	}
	
	protected void Start()
	{
		if(ProductInfo.Instance.isOpenFeint)
		{
			facade = new OpenFeintFacade();
			init();
		}
	}
	
	private void init()
	{
		if(ProductInfo.Instance.isOpenFeint && !Application.isEditor && !facade.isUserLoggedIn() && !facade.isInitialized())
		{
			Debug.Log("---- INIT OpenFeint ----");
			facade.Init(openFeintAppName, openFeintKey, openFeintSecret, openFeintId, 2);
		}
	}
	
	/// <summary>
	/// True only when the singleton is set and the facade exists, is initialised and has a
	/// logged-in user.
	/// </summary>
	public static bool IsActive
	{
		get
		{ 
			return ProductInfo.Instance.isOpenFeint && 
				_instance && facade != null && facade.isInitialized() && facade.isUserLoggedIn();
		}
	}
	
	public void ReportScore(int score)
	{
		if (ProductInfo.Instance.isOpenFeint && facade != null && 
		    facade.isInitialized() && facade.isUserLoggedIn())
		{
			facade.SubmitScore(openFeintLeaderboard, score);
		}
	}
	
	/// <summary>
	/// Unlike ReportScore, opening the dashboard does not need a logged-in user.
	/// </summary>
	public void Dashboard()
	{
		if (ProductInfo.Instance.isOpenFeint && facade != null && facade.isInitialized())
		{
			facade.LaunchDashboardWithLeaderboardID(openFeintLeaderboard);
		}
	}
}
