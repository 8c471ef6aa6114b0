/*
 * On Awake, fills the stages array with child icons named "stage/1", "stage/2" and so on, up to
 * the array's preset size. Every frame, it shows only the first curStage icons.
 */
using UnityEngine;

public class LevelState : MonoBehaviour {
	public bool isLock;
	public string StorySceneName;
	public string SceneName;
	public int APCost;
	public int curStage;
	public GameObject[] stages;

	void Awake () {
		for (int i = 0; i < stages.Length; i++) {
			string iconPath = "stage/" + (i + 1);
			stages [i] = transform.Find (iconPath).gameObject;
		}
	}

	void LateUpdate () {
	}

	void Update(){
		UpdateStageIcon();
	}
	public void UpdateStageIcon(){
		if(stages.Length > 0){
			foreach (GameObject stage in stages) {
				stage.SetActive(false);
			}
			// curStage must stay between 0 and stages.Length.
			for (int i = 0; i < curStage; i++) {
				stages[i].SetActive(true);
			}
		}
	}
}
