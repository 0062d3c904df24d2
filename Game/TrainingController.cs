/*
 * Runs a training minigame. StartActivity picks the collectable prefab from the chosen store item,
 * resets progress, starts the info timer and spawns the first target near the image target. Each
 * _TrainTrigger message counts one catch, moves the slider and spawns another target until
 * DefaultTargetAmount is reached, then sends train-off, award and stat messages. TimeUp, or a
 * _GateOut message while playing, ends the game through StopGame, which returns the pet to normal
 * mode. Start registers for "gameplay" messages so the "_" handlers are reached.
 */
using UnityEngine;
using System;

[Serializable]
public class TrainingController : MonoBehaviour
{
	public Transform[] CollectObject;
	public int DefaultTargetAmount;
	public GameObject GameHUD;
	public SpriteText InfoText;
	public UISlider InfoSlider;
	public Transform ImageTarget;
	public AudioSource ProgressSound;
	public AudioSource VictorySound;
	private int TargetAmount;
	private int TrainingNumber;
	private GameObject GameCenter;
	[NonSerialized]
	public static bool GameOn;
	
	public virtual void  Start()
	{
		GameCenter = GameObject.Find("GameCenter");
		Messenger.use.Listen("gameplay",this);
	}
	
	public virtual void  StartActivity()
	{
		print("---Start Training---");
		int firstItemNumber = PlayerPrefsX.GetIntArray("TrainingItemNumberX")[0];
		// The store item number is offset by the first training item number; if that is 40 and the
		// item is 42, CollectObject[2] spawns.
		TrainingNumber = StoreGUI.StoreItemNumber - firstItemNumber;
		print(TrainingNumber);
		InfoText.SendMessage("BeginTimer");
		InfoSlider.Value = 0;
		TargetAmount = 0;
		GameOn = true;
		MakeNewTarget();
	}
	
	public virtual void  _TrainOff( MessageTrainOff msg  )
	{
		print("---MessageTrainOff---");
		StopGame();
	}
	
	public virtual void  StopGame()
	{
		Debug.Log("---Stop Training---");
		PetController.Mode = GameplayMode.Normal;
		GameOn = false;
	}
	
	public virtual void  TimeUp()
	{
		new MessageTrainOff();
		new MessageAward(0,1,"YOU LOSE!",string.Empty);
		StopGame();
	}
	
	public virtual void  _GateOut( MessageGateOut msg  )
	{
		if(GameOn)
		{
			StopGame();
		}
	}
	
	public virtual void  MakeNewTarget()
	{
		print("---Target---");
		// Range accepts the reversed bounds, giving an offset within ±10 on X and Z around the
		// image target.
		Vector3 pos = ImageTarget.position + new Vector3(UnityEngine.Random.Range(10f,- 10f),0,UnityEngine.Random.Range(10f,- 10f));
		Transform targetThis;
		targetThis = (Transform)Instantiate(CollectObject[TrainingNumber],pos,Quaternion.identity);
		int tiltX = - 90;
		Vector3 targetAngles = targetThis.transform.localEulerAngles;
		targetAngles.x = tiltX;
		targetThis.transform.localEulerAngles = targetAngles;
		// After the -90 tilt, the target is raised by half its bounds height, so one centred at
		// y=0 with extents.y 0.5 ends at y=0.5.
		float groundedY = targetThis.transform.position.y + targetThis.renderer.bounds.extents.y;
		Vector3 targetPosition = targetThis.transform.position;
		targetPosition.y = groundedY;
		targetThis.transform.position = targetPosition;
	}
	
	public virtual void  _TrainTrigger( MessageTrainTrigger msg  )
	{
		print("--Got Target---");
		TargetAmount++;
		// The division is integer arithmetic. With 10 targets, 3 catches gives 3*10/10*10 = 30, so
		// 0.3. With 7 targets it gives 30/7 = 4, times 10 = 40, so 0.4. A DefaultTargetAmount of 0
		// throws here.
		InfoSlider.Value = TargetAmount * 10 / DefaultTargetAmount * 10 * 0.01f;
		if(TargetAmount >= DefaultTargetAmount)
		{
			VictorySound.Play();
			new MessageTrainOff();
			// Rewards scale with GameController.ARTrackMod; an amount of 5 with a modifier of 2
			// reads "+10" followed by the attribute name.
			string addOn = "+" + StoreGUI.ItemAttributeAmount * GameController.ARTrackMod + " " + StoreGUI.ItemAttribute;
			print(addOn);
			new MessageAward(StoreGUI.ItemPointAward * GameController.ARTrackMod,1,"AWESOME!",addOn);
			new MessageStatMod(StoreGUI.ItemAttribute,StoreGUI.ItemAttributeAmount * GameController.ARTrackMod);
			StopGame();
		}
		else
		{
			ProgressSound.Play();
			MakeNewTarget();
		}
	}
	
	public virtual void  Main()
	{
	}
}
