/*
 * Drives a UI Image for the QueOfLib data set: string events passed to CustomEvent either swap in
 * a cached sprite or download images and cache them. The two pay events fetch the remind and
 * enlight images into QueOfLib's sprite lists, plus the exercise question and answer. Display
 * events read those static fields and lists. They rely on another script having already filled
 * QueOfLib with URLs, counts and the question sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using KiiCorp.Cloud.Storage;
using JsonOrg;


public class ShowBlackBoardOfLib : MonoBehaviour
{
	public Image blackboard ;
	public GameObject myself;
	public Sprite loadimage;
	public Sprite nullimage;
	private Texture2D myimage;
    

	public IEnumerator CustomEvent (string cevent)
	{
		//decide which case
		Debug.Log("ShowBlackBoardOfLib script script get message is "+cevent);
		switch(cevent )		{
		//question and answer from kii-dilivery			
		case "showquestion" :
			// No download here: the question and answer sprites must already be in QueOfLib,
			// filled by whichever component downloaded them.
			blackboard.sprite = QueOfLib.questionsp;
			break;
			//question and answer of exercises from kii-dilivery		
		case "exquestion" :
			blackboard.sprite = QueOfLib.exquesp;
			break;
		case "exanswer" :
			blackboard.sprite = QueOfLib.exanswersp;
			break;
		// showanswer from kii-dilivery	
		case "showanswer" :
			blackboard.sprite = QueOfLib.answersp;
			break;
			//loading
		case "loading" :
			blackboard.sprite = loadimage;
			break;
			//question
		case "question" :
			blackboard.sprite = QueOfLib.questionsp;
			break;
			//a default nullimage
		case "nullpage" :
			blackboard.sprite = nullimage;
			break;
			//get paid from kii-dilivery
		case "getReQueOfLibpay" :
			//get reminds from kii-dilivery
			for(int i = 0; i < QueOfLib.remindcount ; ++ i){
				// Fetches remindcount URLs from the reminds array one at a time, suspending on
				// each request, and appends each sprite in order.
				WWW wwwremind = new WWW(QueOfLib.reminds.GetString(i));
				yield return wwwremind ;
				myimage = wwwremind.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueOfLib.remindssp.Add(tempsp);
				// Showing index 0 as soon as it exists keeps the board from staying blank during
				// the remaining downloads.
				if(i==0){
					blackboard.sprite = QueOfLib.remindssp[0];
				}
			}
			//get enlights from kii-dilivery
			for(int i = 0; i < QueOfLib.enlightcount ; ++ i){
				// Enlight sprites are cached only; "showEnlight" displays them later by index.
				WWW wwwenlight = new WWW(QueOfLib.enlights.GetString(i));
				yield return wwwenlight ;
				myimage = wwwenlight.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueOfLib.enlightssp.Add(tempsp);					
			}
			//question and answer of exercises from kii-dilivery
			WWW wwwexque = new WWW(QueOfLib.exquestionurl);
			// The exercise pair downloads after all hint images; each texture becomes a full-size
			// sprite with a center pivot.
			yield return wwwexque ;
			myimage = wwwexque.texture;
			QueOfLib.exquesp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			WWW wwwexans = new WWW(QueOfLib.exanswerurl);
			yield return wwwexans ;
			myimage = wwwexans.texture;
			QueOfLib.exanswersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			break;
		
			//get paid from kii-dilivery
		case "getEnQueOfLibpay" :
			//get enlights from kii-dilivery
			for(int i = 0; i < QueOfLib.enlightcount ; ++ i){
				// Same work as "getReQueOfLibpay" with enlights fetched and the first enlight
				// shown first.
				WWW wwwenlight = new WWW(QueOfLib.enlights.GetString(i));
				yield return wwwenlight ;
				myimage = wwwenlight.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueOfLib.enlightssp.Add(tempsp);
				if(i==0){
					blackboard.sprite = QueOfLib.enlightssp[0];
				}						
			}
			//get reminds from kii-dilivery
			for(int i = 0; i < QueOfLib.remindcount ; ++ i){
				WWW wwwremind = new WWW(QueOfLib.reminds.GetString(i));
				yield return wwwremind ;
				myimage = wwwremind.texture;
				Sprite tempsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
				QueOfLib.remindssp.Add(tempsp);
			}
			//question and answer of exercises from kii-dilivery
			WWW wwwexque1 = new WWW(QueOfLib.exquestionurl);
			yield return wwwexque1 ;
			myimage = wwwexque1.texture;
			QueOfLib.exquesp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			WWW wwwexans1 = new WWW(QueOfLib.exanswerurl);
			yield return wwwexans1 ;
			myimage = wwwexans1.texture;
			QueOfLib.exanswersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
			break;
		case "showEnlight" :
			// nowEnlight and nowRemind must lie inside the filled lists, or List indexing throws.
			blackboard.sprite = QueOfLib.enlightssp[QueOfLib.nowEnlight];
			break;
		case "showRemind" :
			blackboard.sprite = QueOfLib.remindssp[QueOfLib.nowRemind];
			break;
		// Identical to "showEnlight", just as "upRemind" matches "showRemind".
		case "upEnlight" :
			blackboard.sprite = QueOfLib.enlightssp[QueOfLib.nowEnlight];
			break;			
		case "upRemind" :
			blackboard.sprite = QueOfLib.remindssp[QueOfLib.nowRemind];
			break;
		default :
			// Unrecognized events are logged and ignored.
			Debug.Log("out control,ShowBlackBoard script get message is "+cevent);
			break;
		}				
	}
	void Start (){
	}        

	void Update (){				
	}
}
