/*
 * Persistent singleton that sets up weather visuals for the current scene. UpdateWeather reads the
 * scene's MapInfo and the flowchart integer General_WeatherLevel (0 normal, 1 rain, 2 heavy rain).
 * It deactivates the object when the map shows no weather; otherwise it resets both cloud
 * managers, spawns clouds, toggles rain, big clouds and birds, and sets the sky sprite. LateUpdate
 * runs lightning during heavy rain and scrolls the two big rain clouds.
 */
using UnityEngine;
using com.alvaren.asftu;
using DG.Tweening;

public class WeatherManager : MonoBehaviour {
    
    static WeatherManager instance;
    public static WeatherManager Instance {
        get { return instance; }
    }

    public Animator[] rainAnimators;
    public Animator[] rainGroundAnimators;

    public Sprite skyNormal;
    public Sprite skyRainNormal;
    public Sprite skyRainHeavy;
    public SpriteRenderer skySpriteRenderer;

    public CloudManager cloudManagerNormal;
    public CloudManager cloudManagerRain;

    public Transform cloudContainer;

    public SpriteRenderer cloudRain1;
    float cloudRain1Width;
    float cloudRain1PosX;
    public SpriteRenderer cloudRain2;
    float cloudRain2Width;
    float cloudRain2PosX;

    [SerializeField] Transform birdContainer;
    [FMODUnity.EventRef]
    public string RainAmbience;

    private static bool showWeather;
    public static bool ShowWeather {
        get { return showWeather; }
    }

    private bool showRainFlash;

    float timerFlash = 10;
    float timerFlashSFX = 0f;
    public SpriteRenderer flashSpriteRenderer;
    [FMODUnity.EventRef]
    public string flashSFX;
    
    public void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // UpdateWeather may deactivate this object, but Awake still finishes; the widths set below
        // are only read in LateUpdate.
        UpdateWeather();

        Vector2 spriteSize = cloudRain1.size;
        spriteSize.x = 90;
        cloudRain1.size = spriteSize;
        // The stored width is one texture in world units, for example 512 px at 100 pixels per
        // unit gives 5.12.
        cloudRain1Width = cloudRain1.sprite.texture.width / cloudRain1.sprite.pixelsPerUnit;

        spriteSize = cloudRain2.size;
        spriteSize.x = 90;
        cloudRain2.size = spriteSize;
        cloudRain2Width = cloudRain2.sprite.texture.width / cloudRain2.sprite.pixelsPerUnit;
    }

    public void UpdateWeather() {
        // Cancels any thunder sound still pending from an earlier flash.
        timerFlashSFX = 0;

        MapInfo mapInfo = FindObjectOfType<MapInfo>();

        if(mapInfo == null || !mapInfo.showWeather) {
            gameObject.SetActive(false);
            showWeather = false;
            return;
        }

        gameObject.SetActive(true);
        showRainFlash = mapInfo.showRainFlash;

        cloudManagerNormal.Clear();
        // Clouds range over the camera bounds widened by 5 on each side, so bounds 0 and 40 give
        // -5 to 45.
        cloudManagerNormal.SetMinMaxX(mapInfo.CameraBounds[0] - 5, mapInfo.CameraBounds[1] + 5);

        cloudManagerRain.Clear();
        cloudManagerRain.SetMinMaxX(mapInfo.CameraBounds[0] - 5, mapInfo.CameraBounds[1] + 5);

        int weatherLevel = GetWeatherLevel();
        SkyBackground skyBackground;

        switch (weatherLevel) {
            // weather normal
            case 0:
                // Level 0 turns rain objects off directly rather than through
                // UpdateWeatherAnimation, and is the only case that can show birds.
                if(mapInfo.showDriftingCloud) {
                    for (int i = 0; i < 5; i++) {
                        cloudManagerNormal.Spawn();
                    }
                }
	            for(int i = 0; i < rainAnimators.Length; i++) {
		            rainAnimators[i].gameObject.SetActive(false);
	            }
	            for(int i = 0; i < rainGroundAnimators.Length; i++) {
		            rainGroundAnimators[i].gameObject.SetActive(false);
	            }
	            cloudRain1.gameObject.SetActive(false);
	            cloudRain2.gameObject.SetActive(false);
	            birdContainer.gameObject.SetActive(mapInfo.showBird);
                foreach(HorizontalMovingObject hmo in birdContainer.GetComponentsInChildren<HorizontalMovingObject>()) {
                    // HorizontalMovingObject reads minX and maxX every frame, so the new wrap
                    // bounds apply at once.
                    hmo.minX = mapInfo.CameraBounds[0] - 5;
                    hmo.maxX = mapInfo.CameraBounds[1] + 5;
                }

                break;
            // weather rain normal
            case 1:
	            UpdateWeatherAnimation("rainNormal");
	            for (int i = 0; i < 5; i++) {
		            cloudManagerRain.Spawn();
	            }

	            cloudRain1.gameObject.SetActive(true);
	            cloudRain2.gameObject.SetActive(true);
	            birdContainer.gameObject.SetActive(false);

                break;
            // weather rain heavy
            case 2:
                UpdateWeatherAnimation("rainHeavy");
                for (int i = 0; i < 5; i++) {
                    cloudManagerRain.Spawn();
                }

                cloudRain1.gameObject.SetActive(true);
                cloudRain2.gameObject.SetActive(true);
                birdContainer.gameObject.SetActive(false);

                break;
        }

        // For a level outside 0 to 2 no case above runs, and UpdateSkyBackground assigns a null
        // sprite.
        skyBackground = FindObjectOfType<SkyBackground>();
        if (skyBackground != null) {
            UpdateSkyBackground(skyBackground, weatherLevel);
        }

        showWeather = true;
	}

	private void UpdateSkyBackground(SkyBackground skyBackground, int weatherLevel) {

		Sprite skySprite = null;

		switch(weatherLevel) {

			// weather normal
			case 0:
			    // A scene's custom sky sprite for the level takes precedence over this manager's
			    // default.
			    if(skyBackground.customSkyNormal != null) {
                    skySprite = skyBackground.customSkyNormal;
                }
                else {
                    skySprite = skyNormal;
                }

				break;

			// weather rain normal
			case 1:
			    if(skyBackground.customSkyRainNormal != null) {
                    skySprite = skyBackground.customSkyRainNormal;
                }
                else {
                    skySprite = skyRainNormal;
                }

				break;

			// weather rain heavy
			case 2:
			    if(skyBackground.customSkyRainHeavy != null) {
                    skySprite = skyBackground.customSkyRainHeavy;
                }
                else {
                    skySprite = skyRainHeavy;
                }

				break;
		}

		skyBackground.GetComponent<SpriteRenderer>().sprite = skySprite;
	}

    public static int GetWeatherLevel(){
        return GlobalFlowchart.GetFlowchart().GetIntegerVariable("General_WeatherLevel");
	}

	// rainNormal or rainHeavy
	private void UpdateWeatherAnimation(string animationStateName) {

		for(int i = 0; i < rainAnimators.Length; i++) {
			rainAnimators[i].gameObject.SetActive(true);
			rainAnimators[i].Play(animationStateName);
		}

		for(int i = 0; i < rainGroundAnimators.Length; i++) {
			rainGroundAnimators[i].gameObject.SetActive(true);
			rainGroundAnimators[i].Play(animationStateName);
		}
	}

    private void LateUpdate() {
        Vector2 pos = Camera.main.transform.position;

        // The level is read live each frame, so flashes follow the flowchart even before
        // UpdateWeather reapplies the rain visuals.
        if (GetWeatherLevel() == 2) {
            if(showRainFlash) {
                if(timerFlashSFX > 0) {
                    timerFlashSFX -= Time.deltaTime;
                    if(timerFlashSFX <= 0) {
                        FMODSounds.Instance.PlaySFX(flashSFX, 0);
                    }
                }
                // Because pos is a Vector2, the flash moves to the camera's x and y with z set to
                // 0.
                flashSpriteRenderer.transform.position = pos;

                timerFlash -= Time.deltaTime;
                if (timerFlash <= 0) {
                    // The int overload gives whole seconds from 10 to 19. The flash turns white
                    // and fades out over 0.4 s after a 0.25 s delay on unscaled time. The thunder
                    // is queued 0.65 s ahead, the delay plus the fade.
                    timerFlash = Random.Range(10, 20);
                    flashSpriteRenderer.color = Color.white;
                    flashSpriteRenderer.DOFade(0, 0.4f).SetDelay(0.25f).SetUpdate(true);
                    timerFlashSFX = 0.65f;
                }
	        }
        }
        
        SkyBackground skyBackground = FindObjectOfType<SkyBackground>();
        if (skyBackground != null) {
            // The container follows the sky background's x and the camera's y; since pos is a
            // Vector2, its z becomes 0.
            pos = cloudContainer.position;
            pos.x = skyBackground.transform.position.x;
            pos.y = Camera.main.transform.position.y;

            cloudContainer.position = pos;
            // The two clouds drift left at 0.08 and 0.03 units per second, and only while a
            // SkyBackground exists.
            UpdateBigCloud(cloudRain1, cloudRain1Width, Time.deltaTime * 0.08f, ref cloudRain1PosX);
            UpdateBigCloud(cloudRain2, cloudRain2Width, Time.deltaTime * 0.03f, ref cloudRain2PosX);
        }
    }

    public void UpdateBigCloud(SpriteRenderer targetCloud, float cloudWidth, float deltaX, ref float posX) {
        Vector3 cloudPos = targetCloud.transform.localPosition;

        // C#'s % keeps the sign of posX, so posX stays in (-cloudWidth, 0]: with width 5.12, -5.13
        // becomes -0.01, a jump of one texture width. The cloud then sits 10 units left of that.
        posX -= deltaX;
        posX %= cloudWidth;
        cloudPos.x = posX - 10;
        targetCloud.transform.localPosition = cloudPos;
    }

    public void SetActivity(bool active) {
        gameObject.SetActive(active);
    }
}
