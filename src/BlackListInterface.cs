/*
 * Shows the three-boss group that holds the current boss as a row of slots, with their sprites and
 * names. Bosses already beaten are drawn in white and get a cut mark that scales in. The next
 * boss's slot punches and then reveals its name. Later bosses stay black and read "???". A gift
 * button is enabled only when a finished group has not yet been rewarded. The PlayerPrefs key
 * "lastSessionGift" links initInterface and onGetSkin across sessions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BlackListInterface : MonoBehaviour {

	Sequence animSequence;
	public Sprite fullSprite;
	public Sprite emptySprite;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Adds listeners to child 3 (close) and child 4 (gift) on every call, and reads the slots from
	/// the children of child 5. Each slot step is appended to one sequence, so the reveals play one
	/// after another.
	/// </summary>
	public void initInterface(){
		animSequence = DOTween.Sequence();

		Transform buttonTran = transform.GetChild(3);
		Button button = buttonTran.GetComponentInChildren<Button>();
		buttonTran = transform.GetChild(4);
		Button button_gift = buttonTran.GetComponentInChildren<Button>();

		button.onClick.AddListener(onCloseScreen);
		button_gift.onClick.AddListener(onGetSkin);
		// Integer division gives the group number, e.g. boss index 4 gives group 1 (bosses 3 to
		// 5).
		int cut_index = GameController.instance.currentBossIdx / 3;
		int _lastGift = PlayerPrefs.GetInt("lastSessionGift",0);
		bool allUnlock = false;
		// If the stored gift group is behind, the older, completed group is shown instead, with
		// all its slots beaten and the gift button enabled.
		if(_lastGift < cut_index){
			cut_index = _lastGift;
			allUnlock = true;
		}
		button_gift.interactable = allUnlock;
		
		Transform spaceTran = transform.GetChild(5);
		for(int i = 0; i < spaceTran.childCount; i++){
			Transform space  = spaceTran.GetChild(i);
			Image img = space.GetChild(0).GetComponent<Image>();
			Text bossName =  space.GetComponentInChildren<Text>();
		
			Debug.Log(GameController.instance.currentBossIdx);
			Debug.Log(GameController.instance.currentBossIdx % 3 - i);
			
			img.sprite = GameController.instance.bossesSprites[i + cut_index * 3];
			bossName.text = GameController.instance.bossNames[i + cut_index * 3];
			
			// j is the slot of the last beaten boss in the group; for boss index 4, j = 0. When
			// the index is a multiple of 3, j is -1 and no slot counts as beaten.
			int j = GameController.instance.currentBossIdx % 3 - 1;
			if(allUnlock)
				j = 2;
			
			Transform cut = space.transform.GetChild(2);
			cut.gameObject.SetActive(false);

			if(j - i >= 0){
				img.color = Color.white;							
				cut.localScale = new Vector2(0.01f,1f);
				animSequence.Append(cut.DOScaleX(1f,0.5f).OnStart(()=>{ 		
					cut.gameObject.SetActive(true);				
					SoundMananger.instance.Play("Woosh");			
				})).SetEase(Ease.Linear);
			}else{
				img.color = Color.black;
			}
			
			// The slot right after the last beaten one starts empty with "???", and its real name
			// is restored only when its punch finishes. With boss index 4, that is slot 1 (boss
			// 4).
			if(j - i == -1){
				string oldName = bossName.text;
				bossName.text = "???";

				space.GetComponent<Image>().sprite = emptySprite;

				animSequence.Append(space.DOPunchScale(new Vector2(0.3f,0.3f),1.5f,10,1f).OnStart(()=>{					
					space.GetComponent<Image>().sprite = fullSprite;					
					space.GetComponent<Image>().color = Color.white; 		
					SoundMananger.instance.Play("ArrowStack");			
				}).OnComplete(()=>{
					changeBossName(oldName,bossName);
				}));
			}else{						
				space.GetComponent<Image>().sprite = emptySprite;			
			}
			

			if(j - i <= -2)
				bossName.text = "???";
		}						
	}

	void changeBossName(string name,Text bossName){
		bossName.text = name;
	}

	/// <summary>
	/// Stores the group currently being played as rewarded, so on the next initInterface lastGift
	/// equals cut_index and the gift button stays disabled until a further group is reached.
	/// </summary>
	void onGetSkin(){
		GameObject skinsScreen = transform.parent.GetChild(7).gameObject;
		skinsScreen.SetActive(true);
		skinsScreen.GetComponent<SkinsInterface>().unlockSkin();
		
		int cut_index = GameController.instance.currentBossIdx / 3;
		Debug.Log(cut_index);
		PlayerPrefs.SetInt("lastSessionGift", cut_index);
		PlayerPrefs.Save();
	}

	void onCloseScreen(){
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		
	}
}
