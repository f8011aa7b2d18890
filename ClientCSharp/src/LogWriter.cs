/*
 * Appends each Unity log message, with its stack trace and type, to a text file named from the UTC
 * time at Awake, reopening and closing the file for every message.
 */
using UnityEngine;
using System;
using System.IO;

public class LogWriter : MonoBehaviour {
	
	string logPath = string.Empty;
	
	void Awake() {
		logPath = String.Format("{0}/logOut_{1:yyyyMMddhhmm}.txt", Application.persistentDataPath, DateTime.UtcNow);
		DontDestroyOnLoad(gameObject);
		Application.RegisterLogCallback(new Application.LogCallback(OnLog));
	}
	void OnLog(string condition, string stackTrace, LogType type) {
		TextWriter writer = new StreamWriter(logPath, true);
		writer.WriteLine(String.Format("[{2}] {0}\n{1}", condition, stackTrace, type));
		writer.Close();
	}
}
