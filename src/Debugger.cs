/*
 * Hosts the debug console as a lazily created singleton. It records each Unity log message into
 * logRecords, averages the frame rate over m_refreshTime windows, and opens the home panel when
 * the device is shaken. Update runs the shake check and the FPS sampling every frame, while Start
 * and OnDestroy pair up the log subscription. Panels get this instance and read its layout, skin,
 * FPS and records.
 */
using UnityEngine;
using System.Collections.Generic;

public class Debugger : MonoBehaviour {
	public float m_refreshTime = 0.5f; // time to check FPS in seconds
	public List<LogRecord> logRecords = new List<LogRecord>();
	static Debugger __instance = null;
	DebuggerLayout _layout = null;
	public GUISkin skin;
	DebuggerInterface debuggerHome = null;
		
	public void TriggerConsole(bool closeWithSame = false)
	{
		if (debuggerHome == null)
			debuggerHome = DebuggerHome.Create(this);
		else if (closeWithSame)
			debuggerHome.Dismiss();
	}
	
	/// <summary>
	/// The first access loads Debugger_Prefab from Resources, instantiates it and keeps its
	/// Debugger component, so every static member here creates the console object if none exists
	/// yet.
	/// </summary>
	public static Debugger _instance
	{
		get
		{
			if (__instance == null)
			{
				GameObject debuggerPrefab = GameObject.Instantiate (Resources.Load("Debugger_Prefab")) as GameObject;
				__instance = debuggerPrefab.GetComponent<Debugger>();
				__instance.name = "+Debugger+";
			}
			return __instance;
		}
	}
	
	public DebuggerLayout layout
	{
		get
		{
			if (_layout == null)
				_layout = new DebuggerLayout(_instance);
			return _layout;
		}
	}
	
	public static bool isUsing
	{
		get   
		{
			return _instance.debuggerHome != null;
		}
	}
	
	float m_timeCounter = 0;
	int m_frameCounter = 0;
	float m_lastFramerate = 0;
	
	float accelerometerUpdateInterval = 1.0f / 60.0f;
	float lowPassKernelWidthInSeconds = 1.0f;
	float shakeDetectionThreshold = 2.0f;
	
	/// <summary>
	/// With the defaults, (1/60)/1 is about 0.0167, so the low-pass value moves under 2% of the way
	/// toward each new reading.
	/// </summary>
	float lowPassFilterFactor
	{
		get
		{
			return accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		}
	}
	Vector3 lowPassValue = Vector3.zero;
	Vector3 acceleration = Vector3.zero;
	Vector3 deltaAcceleration = Vector3.zero;
	
	public float currentFPS
	{
		get   
		{
			return Mathf.RoundToInt(m_lastFramerate);
		}
	}
	
	void Start ()
	{
		Application.logMessageReceivedThreaded += LogActivity;
		// Squared once here because Update compares it against sqrMagnitude; the default 2 becomes
		// 4.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
	}
	
	void OnDestroy ()
	{
		Application.logMessageReceivedThreaded -= LogActivity;
	}
	
	void Update ()
	{
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;
		
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
		{
			TriggerConsole();
		}
		
		// Measure average framerate
		if (m_timeCounter < m_refreshTime)
		{
			m_timeCounter += Time.deltaTime;
			m_frameCounter++;
		}
		else
		{
			//This code will break if you set your m_refreshTime to 0, which makes no sense.
			m_lastFramerate = (float)m_frameCounter/m_timeCounter;
			m_frameCounter = 0;
			m_timeCounter = 0.0f;
		}
	}

	void LogActivity (string logString, string stackTrace, LogType type)
	{
		logRecords.Add(new LogRecord(logString, stackTrace, type));
	}
	
	public static void Log (object logString, string trace = "")
	{
		_instance.LogActivity(logString.ToString(), trace, LogType.Log);
	}
}
