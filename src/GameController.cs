/*
 * Drives the round loop. Start loads saved progress from PlayerPrefs, then createArrows and
 * createWheel lay out a stage, and each mouse press in Update throws the current arrow held on the
 * rotating pivot. Hits reported to onWhellHit raise the score; once the last arrow lands,
 * onCheckLevelClear breaks the wheel, advances the level or world, builds the next wheel at 10
 * times the level index and moves the camera there before new arrows are created. Level index 4 is
 * a boss stage, and onDead stops play and builds the end screen. The canPlay flag gates throws
 * between these steps.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject arrowPivot;
    private GameObject currentWheel;
    public GameObject wheelPrefab;
    private Sprite baseWheelSprite;
    public GameObject greenArrowPrefab;
    public List<Sprite> emojiSprites;
    public List<Sprite> winSprites;
    public List<Sprite> arrowSprites;
    /// <summary>
    /// Arrows per level index 0 to 4, where index 4 is the boss stage; once a boss has been beaten,
    /// createArrows draws 9 to 11 instead.
    /// </summary>
    private int[] greenArrows = new int[] { 7, 8, 8, 9, 10 };
    /// <summary>
    /// Upper bound of extra wheel children that createWheel shows per level index; 0 leaves the
    /// wheel bare.
    /// </summary>
    private int[] maxAnchors = new int[] { 0, 1, 2, 3, 3 };

    private List<GameObject> arrowsList = new List<GameObject>();
    private GameObject currentArrow;
    /// <summary>
    /// Index into arrowsList of the arrow waiting to be thrown; it counts down and becomes -1 after
    /// the last throw, which islastArrow tests.
    /// </summary>
    private int currentArrowIdx;
    private int currentLevel;
    private int currentWorld;
    public GameObject levelUI;
    public Text currentWorldUI;
    public Text scoreText;
    public Text highscoreText;
    public int currentBossIdx;
    private bool isTutorial = true;
    public static GameController instance;
    public List<Sprite> bossesSprites;
    public List<string> bossNames;
    public GameObject flashBlink;
    private Dictionary<int, bool> unlockedSkins = new Dictionary<int, bool>();
    public BossIntroAnim bossIntroAnim;
    public BossDefeatedAnim bossDefeatedAnim;
    public GameObject tutorial;
    public bool autoWin;
    public bool autoBoss;
    public bool deleteSaveData;
    /// <summary>
    /// True only on the first launch; it is read in Start before the flag is saved, so it stays
    /// true for the whole session.
    /// </summary>
    private bool firstTimePlay;
    private int currentGold;
    public int initialGold = 150;
    public Text goldText;
    private int currentSelectedSkin;
    private int c = 100;
    public int testMoney;
    private Tween idleTween;
    private Tween wink;
    private bool isDead;
    /// <summary>
    /// Looping rotation sequence currently turning arrowPivot, chosen from MovementRotines for each
    /// stage.
    /// </summary>
    private Sequence currentAnim;
    /// <summary>
    /// Set true when an arrow is placed on the pivot, and false on each throw, stage clear and
    /// death.
    /// </summary>
    private bool canPlay;
    /// <summary>
    /// Arrows thrown on the current stage; used by getLevelCompletion and reset when the stage is
    /// cleared.
    /// </summary>
    private int numArrow;
    private bool isBoss;
    private int currentScore;
    private int highscore;
    private int worldRecord;
    /// <summary>
    /// Starts true and is cleared the first time a run beats the saved highscore, so the sound
    /// plays once per run; onDead reads it to show the highscore badge.
    /// </summary>
    private bool canPlayHighscoreSound;
    private bool needToShowTutorial;
    public GameObject endGameUI;
    /// <summary>
    /// Wheels of the current world, kept after being broken and destroyed together when a boss is
    /// cleared.
    /// </summary>
    private List<GameObject> oldWheels;
    /// <summary>
    /// Set once any boss is beaten and never reset, which switches later stages to random arrow
    /// counts and up to 3 wheel objects.
    /// </summary>
    private bool clearedABoss;
    public float precisionModeRotationTime = 8f;
    public int minGold = 3;
    public int maxGold = 12;

    /// <summary>
    /// Persists the skin under "Skin" plus its index, the same key that Start reads back.
    /// </summary>
    internal void unlockSkin(int skin)
    {
        unlockedSkins[skin]= true;        
        PlayerPrefs.SetInt("Skin"+skin, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The first instance becomes the static instance, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
        }

    }

    private void Start()
    {
        

        // Wipes all saved prefs before anything is loaded, so the reads below fall back to their
        // defaults.
        if(deleteSaveData) {
            PlayerPrefs.DeleteAll();
        }


        Application.targetFrameRate = 60;

        currentBossIdx = PlayerPrefs.GetInt("BossIdx", 0);
        highscore = PlayerPrefs.GetInt("Highscore", 0);
        worldRecord = PlayerPrefs.GetInt("WorldRecord", 0);
        
        
        currentGold = PlayerPrefs.GetInt("currentGold", initialGold);
        // A positive testMoney overrides the loaded gold for this session; it is saved only when
        // changeGold next runs.
        if (testMoney > 0)
        {
            currentGold = testMoney;
        }
         

        currentSelectedSkin = PlayerPrefs.GetInt("currentSelectedSkin", 0);
       
        // Skin 0 is always unlocked; skins 1 to arrowSprites.Count - 1 are unlocked when their
        // saved value is 1.
        unlockedSkins.Add(0, true);
        for (int i = 1; i< arrowSprites.Count; i++)
        {
            int unlocked = PlayerPrefs.GetInt("Skin"+i, 0);
            unlockedSkins.Add(i, unlocked ==1? true: false);
        }

        
        

        firstTimePlay = PlayerPrefs.GetInt("FirstTimeplay", 0) == 0;
        PlayerPrefs.SetInt("FirstTimeplay", 1);
        PlayerPrefs.Save();
        
        canPlayHighscoreSound = true;
        // The tutorial is shown until NeedTutorial is saved as 1, which onCheckLevelClear does
        // once level index 2 is reached.
        needToShowTutorial = PlayerPrefs.GetInt("NeedTutorial", 0) == 0;

        
        currentScore = 0;
        currentLevel = 0;
        currentArrowIdx = 0;
        numArrow = 0;
        
        oldWheels = new List<GameObject>();
        createArrows();
        createWheel();
        // Captured from the first wheel so that later non-boss wheels can be reset after a boss
        // sprite.
        baseWheelSprite = currentWheel.GetComponentInChildren<SpriteRenderer>().sprite;

        // Level 3 with an index of -1 counts as cleared, so onCheckLevelClear moves straight on to
        // the boss stage.
        if (autoBoss)
        {
            currentLevel = 3;
            currentArrowIdx = -1;
            onCheckLevelClear();
        }
        // After 4 seconds without a throw the wheel switches to the idle face; Update restarts
        // this timer on each throw.
        idleTween = DOVirtual.DelayedCall(4, doIdleAnim);
        
    }

    private void doIdleAnim()
    {
        changeSprite(emojiSprites[5]);
    }

    internal void onGetGold(int goldValue)
    {
        changeSprite(emojiSprites[8]);
        
        changeGold(goldValue);
    }

    /// <summary>
    /// Adds v, which is negative for a purchase, and saves the new total immediately.
    /// </summary>
    public void changeGold (int v) {
        currentGold+= v;
        PlayerPrefs.SetInt("currentGold", currentGold);
        PlayerPrefs.Save();

    }
    internal void onWhellHit(bool stack = false, GameObject arrow = null)
    {
        // The first hit while the tutorial is shown hides it and resumes the rotation that
        // getNextArrow paused.
        if (tutorial.activeInHierarchy)
        {
            tutorial.SetActive(false);
            isTutorial = false;
            currentAnim.Play();
        }

        GameObject hitEffect = arrow.transform.GetChild(0).gameObject;
        hitEffect.SetActive(true);
        // The effect's first two particle systems show the selected skin's sprite.
        hitEffect.GetComponentsInChildren<ParticleSystem>()[0].textureSheetAnimation.SetSprite(0, arrowSprites[currentSelectedSkin]);
        hitEffect.GetComponentsInChildren<ParticleSystem>()[1].textureSheetAnimation.SetSprite(0, arrowSprites[currentSelectedSkin]);

        // The hit face is skipped while the gold face is showing.
        if (currentWheel.GetComponentInChildren<SpriteRenderer>().sprite != emojiSprites[8])
        {
            changeSprite(emojiSprites[4]);
        }
        // Only the newest hit schedules the return to the normal face 0.3 s later; a pending older
        // call is killed.
        if (wink != null)
        {
            wink.Kill();
        }
        wink = DOVirtual.DelayedCall(0.3f, () =>
        {
            changeBackToNormal();
        });

        Debug.Log("HIT!");

        float pingPongTime = 0.5f;
        if (stack) {
            pingPongTime = 0.2f;
        }

        // Relative scale of +0.3 played there and back, so the wheel returns to its own size; a pulse
        // still running is completed first, so the next one does not start from its enlarged scale.
        currentWheel.transform.DOKill(true);
        currentWheel.transform.DOScale(0.3f, 0.06f).
        SetRelative().SetLoops(2, LoopType.Yoyo);

        currentScore++;
        
        // A new highscore is saved on every hit that beats it; the sound plays at most once per
        // run and never on the first launch.
        if(currentScore > highscore)
        {
            if (canPlayHighscoreSound && !firstTimePlay)
            {
                SoundMananger.instance.Play("Highscore");
                canPlayHighscoreSound = false;
            }
            highscore = currentScore;
            PlayerPrefs.SetInt("Highscore", highscore);
            PlayerPrefs.Save();
        }

        // Only the last arrow thrown clears the level, so an earlier one still in flight cannot.
        if (islastArrow() && arrow == currentArrow)
        {
            onCheckLevelClear();
        }
           
    }
   

    /// <summary>
    /// Picks the wheel face from stage progress: below 0.35 face 0, from 0.35 face 1, from 0.7 face
    /// 2, from 0.8 face 3. With 7 arrows, 3 throws give 0.43 and face 1, 5 give 0.71 and face 2,
    /// and 6 give 0.86 and face 3.
    /// </summary>
    private void changeBackToNormal()
    {
        
        float percentage = getLevelCompletion();

        int sprtIdx = 0;
        if (percentage >= 0.35f)
        {
            sprtIdx = 1;
        }
        if (percentage >= 0.7f)
        {
            sprtIdx = 2;
        }
        if (percentage >= 0.8f)
        {
            sprtIdx = 3;
        }
        changeSprite(emojiSprites[sprtIdx]);
    }

    /// <summary>
    /// Divides thrown arrows by the table count for the current level index; the table holds no
    /// zero.
    /// </summary>
    private float getLevelCompletion()
    {
       return (float)numArrow/greenArrows[currentLevel];
    }

    /// <summary>
    /// Ends the run: stops wheel, pivot and rotation tweens, blocks throws, fills the end screen
    /// and reveals it after a flash.
    /// </summary>
    internal void onDead()
    {
        isDead = true;
        changeSprite(emojiSprites[6]);
        DOVirtual.DelayedCall(1f, () =>
        {
            changeSprite(emojiSprites[7]);
        });
        currentWheel.transform.DOKill();
        arrowPivot.transform.DOKill();
        currentAnim.Pause();
        currentAnim.Kill();
        canPlay = false;


        // End screen child 1 shows the best score in its first child and this run's score in its
        // second.
        endGameUI.transform.GetChild(1).GetChild(0).GetComponent<Text>().text =  "" + highscore;
        endGameUI.transform.GetChild(1).GetChild(1).GetComponent<Text>().text =  "" + currentScore;
        
        idleTween.Kill();
        
        
        // Declared before the listeners so that the button handlers can kill whichever pulses were
        // started.
        Sequence pulseSkins = null, pulseBosses = null;
        if (endGameUI.transform.GetChild(7).gameObject.GetComponent<SkinsInterface>().canPurchaseSkin()) {
            pulseSkins = doPulseAnim(endGameUI.transform.GetChild(4));
            
        }
        
        Button skinButton = endGameUI.transform.GetChild(4).GetComponentInChildren<Button>();
        // Opening the skins panel, child 7, stops both pulses and sets their buttons back to a
        // scale of 0.5.
        skinButton.onClick.AddListener(() => {
            endGameUI.transform.GetChild(7).gameObject.SetActive(true);
            if (pulseSkins != null)
            {
                pulseSkins.Kill();
                endGameUI.transform.GetChild(4).transform.localScale = new Vector2(0.5f, 0.5f);
            }
            if (pulseBosses != null)
            { 
                pulseBosses.Kill(); 
                endGameUI.transform.GetChild(5).transform.localScale = new Vector2(0.5f, 0.5f);
            }
        });
        // The boss button pulses when the saved claim index is below the boss index divided by 3
        // (integer division); with currentBossIdx 7 that is 2, so a saved 0 or 1 pulses.
        int blackListIdx = instance.currentBossIdx/3;
        int lastedClaim = PlayerPrefs.GetInt("lastSessionGift", 0);
        if (lastedClaim < blackListIdx)
        {
            pulseBosses = doPulseAnim(endGameUI.transform.GetChild(5));

        }
       
       
        Button blackListButton = endGameUI.transform.GetChild(5).GetComponentInChildren<Button>();
        blackListButton.onClick.AddListener(() =>
        {
            endGameUI.transform.GetChild(6).gameObject.SetActive(true);
            endGameUI.transform.GetChild(6).gameObject.GetComponent<BlackListInterface>().initInterface();
            if (pulseSkins != null)
            {
                pulseSkins.Kill();
            }
            if (pulseBosses != null)
            {
                pulseBosses.Kill();
            }
        });
        // A near-instant fade to 0 starts the overlay transparent. It then flashes to 0.8 and back
        // with a camera shake, and the end background fades in while endGameUI turns on about 1.3
        // s later.
        flashBlink.GetComponent<Image>().DOFade(0, 0.01f).OnComplete(()=> { 
            
            flashBlink.SetActive(true);
            Camera.main.transform.DOShakePosition(0.3f, 1, 10, 90, false, true);
            flashBlink.GetComponent<Image>().DOFade(0.8f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(()=>
            {
                endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.01f).SetDelay(0.3f).OnComplete(()=> { 
                    DOVirtual.DelayedCall(1f, () =>
                    {
                        endGameUI.SetActive(true);
                    });
                });


                endGameUI.transform.GetChild(0).GetComponent<Image>().DOFade(0.8f, 0.44f).SetDelay(1.3f);
            });

        });
        

        FacebookSdkManager.LogEvent("Score", currentScore);
        // This flag is false only when the run beat the highscore on a later launch, so the badge,
        // child 3, shows only then.
        if (!canPlayHighscoreSound)
        {

            endGameUI.transform.GetChild(3).gameObject.SetActive(true);
           
            FacebookSdkManager.LogEvent("Highscore", highscore);
            if (canPlayHighscoreSound)
            {
                SoundMananger.instance.Play("Highscore");
            }
        }
    }

    /// <summary>
    /// Punches the scale by 0.14 each second, endlessly, after a 2 s delay; the sequence is
    /// returned so that callers can kill it.
    /// </summary>
    private Sequence doPulseAnim(Transform obj)
    {   
        Sequence s = DOTween.Sequence();
        s.Append(obj.DOPunchScale(new Vector2(0.14f, 0.14f), 1, 0, 0));
        s.SetLoops(-1);
        s.SetDelay(2);
        return s;
    }


    

    /// <summary>
    /// Spawns the arrows 10 units left of the viewport's left edge, each one unit above the
    /// previous, and slides them in one after another in steps of 0.05 s.
    /// </summary>
    private void createArrows()
    {
        arrowsList = new List<GameObject>();
        Vector3 upperLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, Camera.main.nearClipPlane));
        Sequence seq = DOTween.Sequence();
        // This local count shadows the field; after a boss it becomes 9, 10 or 11, since Range
        // excludes its upper bound for ints.
        int greenArrows = this.greenArrows[currentLevel];
        if(clearedABoss){
            greenArrows = UnityEngine.Random.Range(9, 12);
        }
            for (int i = 0; i< greenArrows; i++)
        {
            Vector3 ArrowPos = greenArrowPrefab.transform.position;
            GameObject greenArrow = Instantiate(greenArrowPrefab,
                new Vector3(upperLeft.x - 10.0f, ArrowPos.y + arrowsList.Count, ArrowPos.z), greenArrowPrefab.transform.rotation);
            greenArrow.transform.GetChild(1).GetComponentInChildren<SpriteRenderer>().sprite = arrowSprites[currentSelectedSkin];
            seq.Append(greenArrow.transform.DOMoveX(upperLeft.x, 0.05f, false).SetEase(Ease.InOutElastic));
           
            
            arrowsList.Add(greenArrow);
        }
        // The last arrow created, the highest one, is thrown first, and throws work down the
        // stack.
        currentArrowIdx = arrowsList.Count - 1;
        // Only after all arrows are in place is the old rotation killed, every routine rebuilt on
        // the pivot, one picked for the real level and the first arrow placed.
        seq.OnComplete(() =>
        {
            
            currentAnim.Kill();
            MovementRotines.instance.initAnimations(arrowPivot.transform);
            currentAnim = MovementRotines.instance.getAnimation(getRealLevel());
            currentAnim.Play();
            
                    
            getNextArrow();
        });
    }

    /// <summary>
    /// Puts arrowsList[currentArrowIdx] on the pivot at local (0, -3.4) with no rotation and allows
    /// a throw. It does nothing after death or once the end screen is up.
    /// </summary>
    private void getNextArrow()
    {
        if (isDead || endGameUI.activeInHierarchy)
        {
            return;
        }
       
        if (isTutorial  && needToShowTutorial)
        {
            tutorial.SetActive(true);
            currentAnim.Pause();
        }

        currentArrow = arrowsList[currentArrowIdx];
        currentArrow.transform.parent = arrowPivot.transform;
        currentArrow.transform.localPosition = new Vector2(0, -3.4f);
        currentArrow.transform.localRotation = new Quaternion(); // reset rotation
        canPlay = true;
    }

    private void Update()
    {
        goldText.text = "$"+currentGold; 
        
        if (Input.GetMouseButtonDown(0) && canPlay && !isDead)
        {
            currentArrow.GetComponent<Arrow>().play();
            // The sound index is the skin index plus 10.
            SoundMananger.instance.Play(currentSelectedSkin+10);

            currentArrowIdx--;
            numArrow++;
            
            canPlay = false;

            idleTween.Kill();
            idleTween = DOVirtual.DelayedCall(4, doIdleAnim);
            
            // After the last throw the index is -1 and no arrow is placed; the stage ends when
            // that arrow's hit reaches onWhellHit.
            if (currentArrowIdx >= 0)
            {
                getNextArrow();
            }

            // Any throw counts as clearing the stage.
            if (autoWin)
            {
                currentArrowIdx = -1;
                onCheckLevelClear();
            }
        }
        if (isBoss)
        {
            currentWorldUI.text = "Boss:\n" + bossNames[currentBossIdx];
        }
        else
        {
            currentWorldUI.text = "Level " + getRealLevel();
        }
        scoreText.text = "" + currentScore;
        highscoreText.text = "" + highscore;
    }

    /// <summary>
    /// Each world has 5 levels, so world 1 at level index 2 shows level 8.
    /// </summary>
    private int getRealLevel()
    {
        return currentLevel + 1 + 5 * currentWorld;
    }

    /// <summary>
    /// Acts only when no arrows remain. It breaks the wheel, updates level, world and boss
    /// progress, builds the next wheel, and after a delay moves the camera there and creates new
    /// arrows.
    /// </summary>
    internal void onCheckLevelClear()
    {

        


        Debug.Log("clear: " + currentArrowIdx);
        if (islastArrow())
        {
            SoundMananger.instance.Play("WheelBreak");
            if(firstTimePlay && needToShowTutorial)
            {
                FacebookSdkManager.LogCompletedTutorialEvent("TutorialCompleted", true);
            }
            needToShowTutorial = false;
            Transform canvas = currentWheel.transform.GetChild(0);
            Debug.Log("AFF: "+ canvas.childCount);
            int c = 0;
            // c never advances. Unparenting child 0 removes it from the canvas, so the loop keeps
            // taking the new child 0 until childCount reaches 0.
            while (c < canvas.childCount)
            {
                GameObject arrow = canvas.GetChild(c).gameObject;
                arrow.transform.parent = null;
                Debug.Log(arrow);
                arrow.GetComponent<Collider2D>().enabled = false;

                // Each arrow flies up to 12 units sideways and 10 vertically from where it is
                // while spinning, and is destroyed when the spin ends.
                arrow.transform.DOMove(new Vector3(UnityEngine.Random.Range(-12, 12), UnityEngine.Random.Range(-10, 10), 0),
                1).
                SetRelative();
                arrow.transform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(50, 720)), 1, RotateMode.FastBeyond360).
                OnComplete(() =>
                {
                    Destroy(arrow.gameObject);
                });
            }
            currentWheel.transform.rotation = new Quaternion();
            currentWheel.transform.parent = null;

            // While isBoss still holds for the beaten boss wheel, changeSprite ignores this win
            // face.
            changeSprite(winSprites[UnityEngine.Random.Range(0, winSprites.Count)]);
            arrowPivot.transform.rotation = new Quaternion();
            canPlay = false;
            numArrow = 0;
            float delay = 1.5f;

            // The defeat animation and boss index update wait 1.5 s, so delay rises to 3.7 s for
            // the camera move and the next stage.
            if (isBoss)
            {
                clearedABoss = true;
                DOVirtual.DelayedCall(1.5f, () =>
                {
                    bossDefeatedAnim.play();
                    currentBossIdx += 1;
                    // After the last sprite in bossesSprites, the boss index wraps back to the
                    // first.
                    if (currentBossIdx >= bossesSprites.Count)
                    {
                        currentBossIdx = 0;
                    }
                    PlayerPrefs.SetInt("BossIdx", currentBossIdx);
                    PlayerPrefs.Save();
                    FacebookSdkManager.LogEvent("AchievedBoss", currentBossIdx);
                });
                delay = 3.7f;

                // A new world restarts at level index 0, so the next wheel and the camera return
                // to x = 0.
                currentLevel = 0;
                currentWorld += 1;
                if (currentWorld > worldRecord)
                {
                    worldRecord = currentWorld;
                    PlayerPrefs.SetInt("WorldRecord", worldRecord);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                currentLevel += 1;

                // Reaching level index 2 saves that the tutorial is not needed on later launches.
                if (currentLevel >= 2)
                {
                    PlayerPrefs.SetInt("NeedTutorial", 1);
                    PlayerPrefs.Save();
                }
            }
            
            
            if (isBoss)
            {
                // Level markers 1 to 4 dim for the new world; markers 0 to currentLevel light up
                // as levels are cleared.
                for (int i = 1; i <= 4; i++)
                {
                    levelUI.transform.GetChild(i).GetComponent<Image>().DOFade(0.4f, 0.5f);
                }
                foreach (GameObject wheel in oldWheels)
                {
                    Destroy(wheel.gameObject);
                }
                oldWheels = new List<GameObject>();
            }
            else
            {
                for (int i = 0; i <= currentLevel; i++)
                {
                    levelUI.transform.GetChild(i).GetComponent<Image>().DOFade(1, 0.5f);
                }
            }
            createWheel();
            

            // At level index 4 the wheel shows the current boss sprite, and throws stay off until
            // new arrows are placed.
            if (currentLevel == 4)
            {
                isBoss = true;
                currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = bossesSprites[currentBossIdx];
                DOVirtual.DelayedCall(delay, () =>
                {
                    bossIntroAnim.play();
                });
                canPlay = false;


            }
            else
            {
                isBoss = false;
                currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = baseWheelSprite;
            }


            

            // The camera centres on the new wheel at 10 times the level index, matching
            // getCurrentCenterX, and only then are the arrows created.
            Camera.main.transform.DOMoveX(10 * currentLevel, 1).SetDelay(delay).OnComplete(()=>
            {
                createArrows();
            });
            FacebookSdkManager.LogAchievedLevelEvent("" + getRealLevel());
        }
    }

    /// <summary>
    /// Moves the pivot and spawns a wheel at the stage's centre x, shows a random few of its canvas
    /// children and records the wheel in oldWheels.
    /// </summary>
    private void createWheel()
    {
       
        arrowPivot.transform.position = new Vector2(getCurrentCenterX(), arrowPivot.transform.position.y);
        
        
        currentWheel = Instantiate(wheelPrefab, new Vector3(getCurrentCenterX(), 1.0f, 0), new Quaternion());
        currentWheel.name = "Wheel";
        Transform canvas = currentWheel.transform.GetChild(0);
        
        List<GameObject> objectsInWheel = new List<GameObject>();
        // All canvas children start hidden, and those named anchor take the selected skin's
        // sprite.
        for (int i = 0; i < canvas.GetChildCount(); i++)
        {
            GameObject gObj = canvas.GetChild(i).gameObject;
            gObj.SetActive(false);
            if (gObj.name == "anchor")
            {
                gObj.GetComponentInChildren<SpriteRenderer>().sprite = arrowSprites[currentSelectedSkin];
            }
            objectsInWheel.Add(gObj);
        }


        int maxAnchors = this.maxAnchors[currentLevel];
        if(clearedABoss){
            maxAnchors = 3;
        }
        // Draws 1 to maxAnchors picks, or none when maxAnchors is 0. Picks can repeat, so fewer
        // may end up active; level index 3 draws 1 to 3 picks.
        int numObjs = UnityEngine.Random.Range(1, maxAnchors + 1);
        if (maxAnchors == 0)
        {
            numObjs = 0;
        }
        for(int j = 0; j < numObjs; j++)
        {
            
            GameObject o = objectsInWheel[UnityEngine.Random.Range(0, objectsInWheel.Count)];
            o.SetActive(true);
        }

        oldWheels.Add(currentWheel);

    }

    public float getCurrentCenterX()
    {
        return (currentLevel) * 10;
    }

    public bool islastArrow()
    {
        return currentArrowIdx < 0;
    }

    /// <summary>
    /// Boss wheels keep their boss sprite, because every face change is ignored while isBoss is
    /// set.
    /// </summary>
    private void changeSprite(Sprite sprt)
    {
        if (isBoss)
        {
            return;
        }
        currentWheel.GetComponentInChildren<SpriteRenderer>().sprite = sprt;
    }

    internal int getCurrentGold()
    {
       return currentGold;
    }

    /// <summary>
    /// Returns the live dictionary, so a caller's changes alter this controller's state.
    /// </summary>
    public Dictionary<int, bool> getUnlockedSkins()
    {
        return unlockedSkins;
    }

    public void selectSkin(int i ) {
        currentSelectedSkin = i;
        PlayerPrefs.SetInt("currentSelectedSkin", currentSelectedSkin);
        PlayerPrefs.Save();
    }

    public int getCurrentSelectedSkin() {
        return currentSelectedSkin;
    }
}
