/*
 * Covers one collection piece and removes it either instantly or by fading. backGroundOffAnimation
 * starts a per-frame fade of backGround's alpha at one unit per second, playing shakin at the
 * start and end, then calls getWindow.EndAnimation.
 */
using UnityEngine;

public class Peaces : MonoBehaviour {

    public UISprite backGround;
    bool animeFlg = false;
    public CollectionGetWindow getWindow;
	bool shakinflg = true;

    public AudioSource shakin;
    

    // Update is called once per frame
    void Update()
    {
        if(animeFlg)
        {
            backGround.alpha -= Time.deltaTime;
	        if (shakinflg)
	        {
		        shakinflg = false;
		        shakin.Play();
	        }
            if (backGround.alpha <= 0f)
            {
                backGround.alpha = 0f;
                animeFlg = false;
                shakin.Play();

                getWindow.EndAnimation();
            }
        }

    }

    public void backGroundOff()
    {
        this.gameObject.SetActive(false);
    }
    public void backGroundOffAnimation()
    {

        animeFlg = true;
    }
}
