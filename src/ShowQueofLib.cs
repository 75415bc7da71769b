/*
 * Loads a library question and its paid exercise part from Kii server code, then downloads and
 * shows their images on a UI Image. CustomEvent is a string-driven state machine. A request event
 * calls a server endpoint asynchronously, and the callback stores the results in QueOfLib's static
 * fields. The callback then uses SendMessage to re-enter CustomEvent with a follow-up event that
 * downloads the images. The last loaded question and exercise ids are remembered, so asking for
 * the same id again reuses the cached sprites. A pay refusal status shows a fixed sprite and
 * enables disableEnter.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using KiiCorp.Cloud.Storage;
using JsonOrg;
using UnityEngine.UI;

public class ShowQueofLib : MonoBehaviour {
    /// <summary>
    /// Board Image, the container made visible whenever something is shown, and the object
    /// re-enabled only for refusal statuses.
    /// </summary>
    public Image blackboard;
    public GameObject showque;
    public GameObject disableEnter;
    /// <summary>
    /// Sprites shown when the server answers "noGolden" or "unLegaluser".
    /// </summary>
    public Sprite noGolden;
    public Sprite unLegalUser;

    /// <summary>
    /// Ids of the question and exercise last loaded successfully; 0 means none yet, so a quesId of
    /// 0 would count as already loaded.
    /// </summary>
    private int oldquesId = 0;
    private int oldExqueId = 0;
    private Texture2D myimage;

    // Use this for initialization
    void Start () {


    }
    // Update is called once per frame
    void Update () {       

    }

	/// <summary>
	/// The blocks are independent ifs, but the event names differ, so each call runs at most one of
	/// them.
	/// </summary>
	public IEnumerator CustomEvent (string cevent)
	{	
		Debug.Log("QuelibClone script  get message is "+cevent);	
		// Reset on every event, so disableEnter stays active only after a refusal event and until
		// the next event arrives.
		disableEnter.SetActive(false);
		////SHOW QUE KEY_VALUE
		//1 show question and in lib level
		//if the question is showed,then directly use it,or
		//else download the question  from kii server
		if(cevent == "showthis"){
			// The id is set only on success. After a failed call or another status, asking again
			// calls the server again.
			if(oldquesId != QueOfLib.quesId){
				// Execute returns before the server answers; this coroutine goes on and ends, and
				// the callback later starts a new event.
				KiiServerCodeEntry entry= Kii.ServerCodeEntry("QueInfo");
				//choose and pass arguments
				JsonObject rawArg = new JsonObject();
				rawArg.Put("userID",KiiUser.CurrentUser.ID);
				rawArg.Put("queId",QueOfLib.quesId);
				KiiServerCodeEntryArgument arg= KiiServerCodeEntryArgument.NewArgument(rawArg);
				//define callback
				entry.Execute(arg, (retEntry, args, result, e1)  => {
					if(e1 != null){
						Debug.Log("Init  user error :"+e1+" e.message="+e1.Message  );
						return;
					}          
					// The payload sits under "returnedValue"; its "Statue" string selects the
					// outcome, and unmatched values are silently dropped.
					JsonObject retValue = result.ReturnedValue.GetJsonObject("returnedValue");      
					int exStep = result.ExecutedSteps;
					string userstatue = retValue.GetString ("Statue");
					//get user success
					if(userstatue == "getQueInfo"){
						oldquesId = QueOfLib.quesId;
						QueOfLib.enlightcount = retValue.GetInt("enlightcount");
						// Remind and enlight counts come from this call, not from the pay call, so
						// the pay downloads use counts from the latest "showthis".
						QueOfLib.remindcount = retValue.GetInt("remindcount");
						QueOfLib.questionurl = retValue.GetString("questionurl");
						QueOfLib.answerurl = retValue.GetString("answerurl");
						QueOfLib.score = retValue.GetInt("score");
						// exanswer is sent as a string with a dot. float.Parse throws on a non-numeric
						// value.
						QueOfLib.exanswer = float.Parse(retValue.GetString("exanswer"), CultureInfo.InvariantCulture);
						Debug.Log("get one question is  successed,return value is "+retValue +" excute step is "+ exStep);	
						// SendMessage reaches every component on this GameObject that has a
						// CustomEvent method, not only this one.
						SendMessage("CustomEvent","showquestion");
					}
				});

			}else{
				Debug.Log(" had been load this question");	
				SendMessage("CustomEvent","showQueExist");
			}
			
		}
		if (cevent == "showquestion"){
			// The question is shown and the container enabled before the answer download starts;
			// the answer is only cached.
			WWW www = new WWW(QueOfLib.questionurl);
			yield return www ;
			myimage = www.texture;
			QueOfLib.questionsp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f)); 
			blackboard.sprite = QueOfLib.questionsp ;
			showque.SetActive(true);


			 www = new WWW(QueOfLib.answerurl);
			yield return www ;
			myimage = www.texture;
			QueOfLib.answersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f)); 
			 
		}				
		if (cevent == "showQueExist"){
			// Reuses the sprite from the earlier download for this same id.
			blackboard.sprite = QueOfLib.questionsp ;
			showque.SetActive(true);
		}



		/////SHOW EXQUE KEY_VALUE
		//2 show example question and its enlight and remind  level
		//if the question is showed,then directly use it,or
		//else download the question and remind and enlight  from kii server
		if(cevent == "showExQue"){
			Debug.Log("oldExqueId is  "+oldExqueId +"   QueOfLib.quesId is  "+ QueOfLib.quesId);
			// Compared against quesId because the exercise belongs to the current library
			// question.
			if(oldExqueId != QueOfLib.quesId){
				// The lists are cleared and the indices reset before the server call, even if the
				// call later fails or is refused. Sprites appended by a later pay download
				// therefore start again at index 0.
				QueOfLib.enlightssp.RemoveRange(0,QueOfLib.enlightssp.Count);
				QueOfLib.remindssp.RemoveRange(0,QueOfLib.remindssp.Count);
				QueOfLib.nowEnlight = 0;
				QueOfLib.nowRemind = 0;
				
				// Server endpoint for the paid part; it answers with a status and, on success,
				// URLs and JSON arrays of hint image links.
				KiiServerCodeEntry entry= Kii.ServerCodeEntry("MsgQuePartPayFor");
				//choose and pass arguments
				JsonObject rawArg = new JsonObject();
				rawArg.Put("userID",KiiUser.CurrentUser.ID);
				rawArg.Put("queId",QueOfLib.quesId);
				KiiServerCodeEntryArgument arg= KiiServerCodeEntryArgument.NewArgument(rawArg);
				//define callback
				entry.Execute(arg, (retEntry, args, result, e1)  => {
					if(e1 != null){
						Debug.Log("Init  user error :"+e1+" e.message="+e1.Message  );
						return;
					}          
					JsonObject retValue = result.ReturnedValue.GetJsonObject("returnedValue");      
					string queStatue = retValue.GetString ("Statue");
					Debug.Log("resultstatue is "+retValue);
					// Each refusal status is forwarded as its own event, which shows the matching
					// sprite.
					if(queStatue == "noGolden"  ){				
						SendMessage("CustomEvent","noGolden");
					}
					if(queStatue == "unLegaluser"  ){				
						SendMessage("CustomEvent","unLegaluser");
					}
					if(queStatue == "getQueInfopay"){
						// Storing the id only here means a refusal or error leaves the exercise to
						// be requested again next time.
						oldExqueId = QueOfLib.quesId;
						QueOfLib.exquestionurl = retValue.GetString("exquestionurl");
						QueOfLib.exanswerurl = retValue.GetString("exanswerurl");
						QueOfLib.enlights = retValue.GetJsonArray("enlights");
						QueOfLib.reminds = retValue.GetJsonArray("reminds");
						QueOfLib.score = retValue.GetInt("score");
						// Parsed with the invariant culture, so a value such as "2.5" reads as 2.5
						// whatever the device locale.
						QueOfLib.exanswer = float.Parse(retValue.GetString("exanswer"), CultureInfo.InvariantCulture);
						Debug.Log("QueOfLib.enlights is "+QueOfLib.enlights);	
						SendMessage("CustomEvent","showExQuestion");
					}
				});

			}else{
				Debug.Log(" had been load this question");	
				SendMessage("CustomEvent","showExQueExist");
			}
			
		}
		if (cevent == "showExQuestion"){
			// Downloads and shows the exercise question, then caches its answer; the hint images
			// are not fetched here.
			WWW www = new WWW(QueOfLib.exquestionurl);
			yield return www ;
			myimage = www.texture;
			QueOfLib.exquesp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f)); 
			blackboard.sprite = QueOfLib.exquesp ;
			showque.SetActive(true);



			www = new WWW(QueOfLib.exanswerurl);
			yield return www ;
			myimage = www.texture;
			QueOfLib.exanswersp = Sprite.Create(myimage ,new Rect(0,0,myimage.width,myimage.height),new Vector2(0.5f,0.5f));
		}				
		if (cevent == "showExQueExist"){
			// No server call: this uses the exercise sprite cached for this id.
			blackboard.sprite = QueOfLib.exquesp ;
			showque.SetActive(true);
		}
		if (cevent == "noGolden"){
		
			// Shows the refusal image and enables disableEnter; it stays active until the next
			// CustomEvent call turns it off.
			blackboard.sprite = noGolden ;
			showque.SetActive(true);
			disableEnter.SetActive(true);
		}
		if (cevent == "unLegaluser"){
		
			blackboard.sprite = unLegalUser ;
			showque.SetActive(true);
			disableEnter.SetActive(true);
		}
	}

   


	/// <summary>
	/// Only logs its name.
	/// </summary>
	void StartLearnQue () {
		Debug.Log("StartLearnQue");
      
    }
    
    
}
