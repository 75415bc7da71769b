/*
 * Shows question, answer, hint and exercise images for the QueInfo data set on a UI Image, driven
 * by string event names sent to CustomEvent. Download events fetch each image URL with WWW, turn
 * the texture into a full-size, center-pivot sprite, and cache it in QueInfo's static sprite
 * fields and lists. Display events only copy one of those cached sprites onto the board. So a
 * display event shows the right image only after the download that fills its slot has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using KiiCorp.Cloud.Storage;
using JsonOrg;


public class ShowBlackBoard : MonoBehaviour
{
	/// <summary>
	/// Target UI Image; every case except the default replaces its sprite.
	/// </summary>
	public Image blackboard ;
	public GameObject myself;
	/// <summary>
	/// Fixed sprites assigned in the inspector, shown by the "loading" and "nullpage" events
	/// without any download.
	/// </summary>
	public Sprite loadimage;
	public Sprite nullimage;
	/// <summary>
	/// Scratch texture reused by every download; it only ever holds the latest result, and the
	/// sprite built from it is what gets kept.
	/// </summary>
	private Texture2D myimage;
    

	/// <summary>
	/// Runs as a coroutine: each yield on a WWW suspends until that download finishes, so images
	/// arrive one at a time in the order written.
	/// </summary>
	public IEnumerator CustomEvent (string cevent)
	{
		//decide which case
		Debug.Log("ShowBlackBoard script script get message is "+cevent);
		switch(cevent )		{
		//question and answer from kii-dilivery
		case "showquestion" :			
			WWW www = new WWW(QueInfo.questionurl);
			Debug.Log(QueInfo.questionurl);
			yield return www ;
			// A failed request is only logged; the code still builds a sprite from whatever
			// texture the WWW returns.
			Debug.Log(www.error);
			myimage = www.texture;
			// The rect spans the whole texture and the pivot is its center, so a 512x256 image
			// gives Rect(0,0,512,256) with the pivot at (256,128).
			QueInfo.questionsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f)); 
			blackboard.sprite = QueInfo.questionsp;
			// The answer is fetched after the question is already visible and is only cached, for
			// a later "showanswer" event.
			www = new WWW(QueInfo.answerurl);
			yield return www ;
			myimage = www.texture;
			QueInfo.answersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			break;
			//question and answer of exercises from kii-delivery		
		case "exquestion" :
			blackboard.sprite = QueInfo.exquesp;
			break;
		case "exanswer" :
			blackboard.sprite = QueInfo.exanswersp;
			break;
		// showanswer from kii-dilivery	
		case "showanswer" :
			// Shows the answer cached by "showquestion"; before that download has run it shows
			// whatever QueInfo.answersp already holds.
			blackboard.sprite = QueInfo.answersp;
			break;
			//loading
		case "loading" :
			blackboard.sprite = loadimage;
			break;
			//question
		case "question" :
			blackboard.sprite = QueInfo.questionsp;
			break;
			//a default nullimage
		case "nullpage" :
			blackboard.sprite = nullimage;
			break;
			//get paid from kii-dilivery
		case "getReQueInfopay" :
			//get reminds from kii-dilivery
			for(int i = 0; i < QueInfo.remindcount ; ++ i){
				// Loads remindcount URLs from the reminds JSON array in index order and appends
				// each sprite, so list order matches array order.
				WWW wwwremind = new WWW(QueInfo.reminds.GetString(i));
				yield return wwwremind ;
				myimage = wwwremind.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueInfo.remindssp.Add(tempsp);
				// The first remind goes on the board as soon as it is ready, so the board shows
				// content while the rest keep loading.
				if(i==0){
					blackboard.sprite = QueInfo.remindssp[0];
				}
			}
			//get enlights from kii-dilivery
			for(int i = 0; i < QueInfo.enlightcount ; ++ i){
				// Enlights are only cached here, not shown.
				WWW wwwenlight = new WWW(QueInfo.enlights.GetString(i));
				yield return wwwenlight ;
				myimage = wwwenlight.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueInfo.enlightssp.Add(tempsp);					
			}
			//question and answer of exercises from kii-dilivery
			WWW wwwexque = new WWW(QueInfo.exquestionurl);
			// The exercise question and answer load last, after both lists are filled.
			yield return wwwexque ;
			myimage = wwwexque.texture;
			QueInfo.exquesp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			WWW wwwexans = new WWW(QueInfo.exanswerurl);
			yield return wwwexans ;
			myimage = wwwexans.texture;
			QueInfo.exanswersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			break;
		
			//get paid from kii-dilivery
		case "getEnQueInfopay" :
			//get enlights from kii-dilivery
			for(int i = 0; i < QueInfo.enlightcount ; ++ i){
				// Same downloads as the previous case in the opposite order, with the first
				// enlight shown instead of the first remind.
				WWW wwwenlight = new WWW(QueInfo.enlights.GetString(i));
				yield return wwwenlight ;
				myimage = wwwenlight.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueInfo.enlightssp.Add(tempsp);
				if(i==0){
					blackboard.sprite = QueInfo.enlightssp[0];
				}						
			}
			//get reminds from kii-dilivery
			for(int i = 0; i < QueInfo.remindcount ; ++ i){
				WWW wwwremind = new WWW(QueInfo.reminds.GetString(i));
				yield return wwwremind ;
				myimage = wwwremind.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueInfo.remindssp.Add(tempsp);
			}
			//question and answer of exercises from kii-dilivery
			 WWW wwwexque1 = new WWW(QueInfo.exquestionurl);
			yield return wwwexque1 ;
			myimage = wwwexque1.texture;
			QueInfo.exquesp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			WWW wwwexans1 = new WWW(QueInfo.exanswerurl);
			yield return wwwexans1 ;
			myimage = wwwexans1.texture;
			QueInfo.exanswersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			break;
		case "showEnlight" :
			// nowEnlight must be a valid index into the sprite list, so this needs a finished pay
			// download; otherwise List indexing throws.
			blackboard.sprite = QueInfo.enlightssp[QueInfo.nowEnlight];
			break;
		case "showRemind" :
			blackboard.sprite = QueInfo.remindssp[QueInfo.nowRemind];
			break;
		case "upEnlight" :
			// Behaves exactly like "showEnlight", and "upRemind" below like "showRemind".
			blackboard.sprite = QueInfo.enlightssp[QueInfo.nowEnlight];
			break;			
		case "upRemind" :
			blackboard.sprite = QueInfo.remindssp[QueInfo.nowRemind];
			break;
		default :
			// Unknown event names are only logged and leave the board unchanged.
			Debug.Log("out control,ShowBlackBoard script get message is "+cevent);
			break;
		}				
	}
	void Start (){
	}        

	void Update (){				
	}
}
