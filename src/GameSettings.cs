/*
 * ScriptableObject asset holding the FPS display flag, time scale, target framerate and default
 * music and effects volumes.
 */
using UnityEngine;

public class GameSettings : ScriptableObject
{
    public bool showFPSCounter;

    [Header("Application Settings")]
    public float timeScale = 1.0f;
    public int framerate = 60;

    [Header("Audio Settings")]
    public float MusicVolume = 0.7f;
    public float SFXVolume = 0.9f;

    
}
