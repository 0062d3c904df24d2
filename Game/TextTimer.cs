/*
 * Drives an on-screen counter that counts up from zero or down from TimerLengthInSeconds,
 * rewriting TextDisplay each fixed step in one of six formats. FixedUpdate derives the value from
 * Time.time minus the start recorded by BeginTimer, so nothing accumulates between steps. A
 * countdown reaching zero calls TimerOff, which stops updates and, after Delay seconds, sends
 * MethodToInvoke to ScriptWithMethodToInvoke; StopTimer halts without that call.
 */
using System;
using UnityEngine;

[Serializable]
public class TextTimer : MonoBehaviour 
{

	public SpriteText TextDisplay;
		
	public TimerType type = TimerType.CountDown;
		
	public DisplayType display = DisplayType.Seconds;
	
	public int TimerLengthInSeconds;
	private int startTime;
	private int Minutes;
	private float currentTime;
	private string displayTime;
	public bool StartOnLevelLoad;
	private bool TimerActive;
	
	public GameObject ScriptWithMethodToInvoke;
	public string MethodToInvoke;
	public float Delay;
	
	public void Start()
	{
	DisplayProperTime();
	if(StartOnLevelLoad == true)
		{
		BeginTimer();
		}
	}
	
	public void BeginTimer()
	{
		TimerActive = true;
		Minutes = 0;
		// Truncated to whole seconds, so starting at Time.time 3.7 records 3 and the first step
		// already shows about 0.7 elapsed.
		startTime = (int)Time.time;
		
		if(type == TimerType.CountUp)
		{
		// Clearing the length makes CountUp values equal the raw elapsed time; this overwrites the
		// inspector value.
		TimerLengthInSeconds = 0;
		}
	}
	
	/// <summary>
	/// This shows the starting value on TextDisplay.
	/// </summary>
	public void DisplayProperTime()
	{
		switch(type)
		{
			case TimerType.CountUp:
			currentTime = 0;
			break;
			
			case TimerType.CountDown:
			currentTime = TimerLengthInSeconds;
			break;			
		}
		// Minutes is taken before the modulo below discards whole minutes: 125.4 gives Minutes 2,
		// then 5.4, shown as "2:05.4" with MinutesWithTenths.
		Minutes = (int)(currentTime / 60);
		
		switch(display)
		{
			case DisplayType.Seconds:
			// "00" rounds rather than truncates, so 9.6 seconds shows as "10".
			displayTime = String.Format("{0:00}", currentTime);
			break;
			
			case DisplayType.Tenths:
			displayTime = String.Format("{0:00.0}", currentTime);
			break;
			
			case DisplayType.Hundreths:
			displayTime = String.Format("{0:00.00}", currentTime);	
			break;			
			
			case DisplayType.MinutesWithSeconds:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00}", Minutes, currentTime);
			break;

			case DisplayType.MinutesWithTenths:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00.0}", Minutes, currentTime);
			break;

			case DisplayType.MinutesWithHundreths:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00.00}", Minutes, currentTime);
			break;			
		}
		TextDisplay.Text = displayTime;
	}

	
	public void FixedUpdate() 
	{
	if(TimerActive == false)
		{
		return;
		}
	
	float elapsedTime = Time.time - startTime;

	switch(type)
		{
		case TimerType.CountUp:
		currentTime = TimerLengthInSeconds + elapsedTime;
		Minutes = (int)((elapsedTime + TimerLengthInSeconds) / 60);
		break;

		case TimerType.CountDown:
		currentTime = TimerLengthInSeconds - elapsedTime;
		Minutes = (int)(currentTime / 60);
		// The step that crosses zero still formats and shows its own value, which can be slightly
		// below zero.
		if(currentTime <= 0)
			{
			TimerOff();
			}
		break;
		}

		switch(display)
		{
			case DisplayType.Seconds:
			displayTime = String.Format("{0:00}", currentTime);
			break;
			
			case DisplayType.Tenths:
			displayTime = String.Format("{0:00.0}", currentTime);
			break;
			
			case DisplayType.Hundreths:
			displayTime = String.Format("{0:00.00}", currentTime);	
			break;			
			
			case DisplayType.MinutesWithSeconds:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00}", Minutes, currentTime);
			break;

			case DisplayType.MinutesWithTenths:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00.0}", Minutes, currentTime);
			break;

			case DisplayType.MinutesWithHundreths:
			currentTime %= 60;
			displayTime = String.Format("{0}:{1:00.00}", Minutes, currentTime);
			break;			
		}

		
	 	TextDisplay.Text = displayTime;
	}
	
	public void StopTimer()
	{
		TimerActive = false;
	}
	
	public void TimerOff()
	{
	TimerActive = false;
	// UserMethod is looked up by name, so renaming it breaks this delayed call.
	Invoke("UserMethod", Delay);
	}
	
	public void UserMethod()
	{
	// SendMessage calls the named method on every script attached to that GameObject.
	ScriptWithMethodToInvoke.SendMessage(MethodToInvoke);
	}
	
}
