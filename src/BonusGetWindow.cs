/*
 * Plays a treasure-box opening in a fixed order. PlayAnimation shows the window and shakes the
 * box. The shake's iTween completion calls ChangeSprite, which sets treasureOpenFlg. Update then
 * waits out openTimer before revealing the opened box, lid, present and button. The present's move
 * completion calls BrethMoveStart, which switches on its BreathMove component.
 */
using UnityEngine;

public class BonusGetWindow : MonoBehaviour {
	public GameObject treasureBox;
	public GameObject treasureBox2;
	public GameObject present;
	public GameObject endButton;
	public MessageWindow BonusWindow;
	public ParticleSystem treasureParticle;
	private bool treasureOpenFlg;
	private float openTimer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(treasureOpenFlg){
			openTimer += Time.deltaTime;
			// The reveal runs once frame time adds up past 0.6 s. Clearing treasureOpenFlg inside
			// it keeps it to one run per time the flag is set.
			if(openTimer > 0.6f){
				treasureBox.GetComponent<UISprite>().spriteName = "open_box";
				present.SetActive(true);
				endButton.SetActive(true);
				treasureBox2.SetActive(true);
				treasureParticle.Play();
				treasureOpenFlg = false;
				iTween.MoveTo(treasureBox2,iTween.Hash("x",30f,"y",88f,"islocal",true,"time",0.4f));
				iTween.RotateTo(treasureBox2,iTween.Hash("z",-40f,"time",0.4f,"islocal",true));
				iTween.MoveTo(present,iTween.Hash("x",-70f,"y",70f,"islocal",true,"time",0.4f,"delay",0.2f,"oncomplete","BrethMoveStart","oncompletetarget",this.gameObject));
				iTween.ScaleTo(present,iTween.Hash("x",74f,"y",74f,"islocal",true,"time",0.4f,"delay",0.2f));
			}
		}


	}
	public void PlayAnimation(){
		this.gameObject.SetActive(true);
		BonusWindow.Open ();
		iTween.ShakePosition(treasureBox,iTween.Hash("x",15f,"y",5f,"islocal",true,"delay",0.5f,"time",0.8f,"oncomplete","ChangeSprite","oncompletetarget",this.gameObject));
	}

	void ChangeSprite(){
		treasureOpenFlg = true;

	}
	void BrethMoveStart(){
		present.GetComponent<BreathMove>().enabled= true;
	}
}
