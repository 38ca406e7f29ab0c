/*
 * Runs the game's ads. Awake sets up the singleton, builds an interstitial and a top banner
 * through Google Mobile Ads, loads the interstitial, and initializes Unity Ads if the platform
 * supports it. The reward flow is AdsBox, then AdsYes or AdsNo. AdsBox quotes a reward from the
 * number of ads already watched and shows a confirm panel. AdsYes plays a Unity ad, and on a
 * finished view GetAdsGold pays and saves the gold, counts the view and floats a gold popup.
 */
using UnityEngine;
using System.Collections;

public class AdManager : MonoBehaviour
{
	public UILabel _resultTotalGoldLabel;				//result 화면 - 총 account gold
	public GameObject _resultAnchor;					//result Anchor - Achievement GameObject를 AddChild 시켜놓기 위해 필요하다
	public GameObject _resultGold;						//result 강화 성공에 따른 결과
	public GameObject _presentClick;                    //광고 보며 돈 획득에 대한 결과
	public GameObject _present;							//광고 보며 돈 획득하기
	public GameObject _presentUI;                       //광고 보며 돈 획득하기 Confirim UI
	private GoogleMobileAds.Api.BannerView _bannerView;			//배니 광고
	private GoogleMobileAds.Api.InterstitialAd _interstitial;	//전면 광고
	private Animation _animation;								//강화 결과 Animation - 돈
	/// <summary>
	/// The reward quoted by AdsBox and paid through AdsYes; AdsYes relies on AdsBox having set it
	/// first.
	/// </summary>
	private int _rewardGoldInt;

	private static AdManager _instance = null;
	public static AdManager Instance() { return _instance; }

	// Use this for initialization
	void Awake ()
	{
		//Instance
		if(_instance == null)
		{
			_instance = this;
		}
		else
		{
			Destroy(gameObject);
		}

		// The interstitial is loaded once here; InterstitialADView shows that loaded ad.
		_interstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		_bannerView = new GoogleMobileAds.Api.BannerView("YOUR_ADMOB_BANNER_UNIT_ID", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);

		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		_interstitial.LoadAd(request);

		_interstitial.AdClosed += HandleAdClosed;

        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.allowPrecache = true;
            // The second argument is the test-mode flag; false requests real ads.
            UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
        else
        {
            UnityEngine.Debug.Log(string.Format("Platform not supported"));
        }
	}
	
	public void InterstitialADView()
	{
		_interstitial.Show();
	}
	
   public void HandleAdClosed(object sender, System.EventArgs args)
	{
		
	}

    public void AdsBox()
    {
        _present.SetActive(false);
        _presentClick.SetActive(false);
        _presentUI.SetActive(true);
        
        int iSawAds = GameData.Instance().iSawUnityAds + 1;
        // Each watched ad raises the quote by 2000: 0 views gives 2000, and 2 views gives 6000.
        _rewardGoldInt = 2000 * iSawAds;

        UILabel _content = _presentUI.GetComponentInChildren<UILabel>();
        _content.text = "Want to get " + _rewardGoldInt + " Gold?\n(See Advertisement)";
    }

    public void AdsYes()
    {
        _presentUI.SetActive(false);
        // If no ad is ready, the call ends here with the confirm panel and both present objects
        // hidden.
        if (UnityEngine.Advertisements.Advertisement.isReady())
        {
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            // Pauses the game while the ad plays.
            options.pause = true;
            // Only an ad watched to the end is paid; a skipped or failed show pays nothing.
            options.resultCallback = result =>
            {
                if (result == UnityEngine.Advertisements.ShowResult.Finished)
                    StartCoroutine(GetAdsGold(_rewardGoldInt));
            };
            // A null placement shows the default zone.
            UnityEngine.Advertisements.Advertisement.Show(null, options);
        }
    }

    public void AdsNo()
    {
        _present.SetActive(true);
        _presentClick.SetActive(true);
        _presentUI.SetActive(false);
    }

    private IEnumerator GetAdsGold(int gold)
    {
        //돈을 얻음
        GameData.Instance().goldData += gold;
        GameData.Instance().SaveData("gold");

        //result 에서 총 돈
        _resultTotalGoldLabel.text = GameData.Instance().goldData.ToString();
        //업적 광고 보상 봤음
        GameData.Instance().iSawUnityAds++;
        // Counting the view here makes the next AdsBox quote 2000 higher.
        GameData.Instance().SaveData("sawUnityAds");

        //광고 골드
        GameObject obj = Instantiate(_resultGold) as GameObject;
        obj.transform.parent = _resultAnchor.transform;
        // The position is fixed at y 0.175 with no slot stacking, unlike achievement popups; the
        // popup reuses the "Achievement" clip.
        obj.transform.position = new Vector3(0.0f, 0.175f, 0.0f);
        obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        //라벨 설정
        UILabel _goldLabel = obj.GetComponentInChildren<UILabel>();
        _goldLabel.text = "+ " + gold;
        //시간 설정
        this._animation = obj.GetComponent<Animation>();
        _animation.Play("Achievement");

        int ind = 0;
        Vector3 pos = obj.transform.position;
        // Rises 0.001 per frame for 100 frames, then waits the clip length before the popup is
        // destroyed.
        while (ind < 100)
        {
            obj.transform.position = new Vector3(pos.x, pos.y + 0.001f * ind, pos.z);
            yield return new WaitForEndOfFrame();
            ind++;
        }
        yield return new WaitForSeconds(_animation["Achievement"].length);
        Destroy(obj.gameObject);
    }
}
