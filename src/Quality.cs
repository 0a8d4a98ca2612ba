/*
 * Chooses a Unity quality level at startup and copies the matching Level preset into properties.
 * Fog, target frame rate and global shader LOD are pushed straight into engine settings; the rest
 * are only stored for other code to read. Update polls the engine's quality level each frame,
 * reapplies the preset when it changes and raises LevelChanged. _levels is indexed by quality
 * level, so it needs an entry for every level that can be set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Quality : MonoBehaviour
{
	[Serializable]
	public class Level
	{
		[SerializeField] private bool _audioDsp;
		[SerializeField] private bool _audioAmbient;
		[SerializeField] private bool _levelFog;
		[SerializeField] private bool _projectedShadow;
		[SerializeField] private int _targetFrameRate;
		[SerializeField] private int _shaderLod;
		[SerializeField] private int _terrainPixelError;
		[SerializeField] private int _terrainBaseMapDist;
		[SerializeField] private bool _terrainDetail;
		[SerializeField] private float[] _terrainDetailLayerDistances;
		
		public bool AudioDsp{ get { return _audioDsp; } }
		public bool AudioAmbient{ get { return _audioAmbient; } }
		public bool LevelFog{ get { return _levelFog; } }
		public bool ProjectedShadow{ get { return _projectedShadow; } }
		public int TargetFrameRate{ get { return _targetFrameRate; } }
		public int ShaderLod{ get { return _shaderLod; } }
		public int TerrainPixelError{ get { return _terrainPixelError; } }
		public int TerrainBaseMapDist{ get { return _terrainBaseMapDist; } }
		public bool TerrainDetail{ get { return _terrainDetail; } }
		public float[] TerrainDetailLayerDistances{ get { return _terrainDetailLayerDistances; } }
	}
	
	public event Action LevelChanged;
	
	[SerializeField] private List<Level> _levels;
	private int _level;
	private bool _audioDsp;
	private bool _audioAmbient;
	private bool _levelFog;
	private bool _projectedShadow;
	private int _targetFrameRate;
	private int _shaderLod;
	private int _terrainPixelError;
	private int _terrainBaseMapDist;
	private bool _terrainDetail;
	private float[] _terrainDetailLayerDistances;
	
	/// <summary>
	/// AutoSetLevel must run before the level is read, so the stored _level and the applied preset
	/// match the chosen level.
	/// </summary>
	private void Awake()
	{
		AutoSetLevel();
		_level = QualitySettings.GetQualityLevel();
		
		ApplyLevel();
	}
	
	/// <summary>
	/// On Android the level is picked by GPU name first; the device model switch and the substring
	/// checks after it can then overwrite that choice. iPhone keeps the project's current level,
	/// and every other platform gets 3.
	/// </summary>
	private void AutoSetLevel()
	{
		// http://www.everymobile.com/resources/articles/android-device-screen-resolutions-2014.php
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			break;
		case RuntimePlatform.Android:
			switch (SystemInfo.graphicsDeviceName)
			{
			case "Adreno (TM) 320":
			case "Adreno (TM) 330":
			case "PowerVR SGX 543":
			case "PowerVR SGX 540":
			case "ULP GeForce 2":
				QualitySettings.SetQualityLevel(2);
				break;
			case "Mali-400 MP":
			case "Adreno (TM) 220":
			case "Adreno (TM) 305":
			case "ULP GeForce":
			case "NVIDIA Tegra":
				QualitySettings.SetQualityLevel(1);
				break;
			default:
				QualitySettings.SetQualityLevel(0);
				break;
			}
			
			// Listed device model strings override the GPU-based level; any other model keeps it.
			switch (SystemInfo.deviceModel)
			{
			// Qualcomm, Adreno (TM) 320, 4, 1920x1080
			case "HTC HTC One":
				QualitySettings.SetQualityLevel(2);
				break;
			// NVIDIA Tegra, ULP GeForce 2, 4, 1280 x 800
			case "asus Nexus 7":
			// PowerVR SGX 543, 2 + 2, 1280x720
			case "samsung SAMSUNG-SGH-I337":
			// PowerVR SGX 540, 2, 1280x720
			case "motorola DROID RAZR HD":
				QualitySettings.SetQualityLevel(2);
				break;
			// 1280x720
			case "motorola DROID RAZR":
			// PowerVR SGX 540, 2, 1280x720
			case "samsung SAMSUNG-SGH-I727":
			// PowerVR SGX 540, 4, 1280x800
			case "samsung GT-P3113":
			// PowerVR SGX 542, 2, 1024 x 600
			case "samsung GT-P5113":
			// PowerVR SGX 540, 4, 1280x800
			case "samsung GT-P7500":
			// PowerVR SGX 540, 2, 1024 x 600
			case "samsung GT-P5210":
			// NVIDIA Tegra 3, 4, 960x540
			case "samsung SM-T210R":
			// NVIDIA Tegra 3, 4, 1280x800
			case "samsung SM-T310":
				QualitySettings.SetQualityLevel(0);
				break;
			}
			
			// NVIDIA Tegra 4, 4, 1920x1080 / 2560x1440
			// Qualcomm, Adreno (TM) 330, 4, 2560x1440
			// Exynos 5, 4, 1920x1080 / 2560x1440
			if (SystemInfo.deviceModel.Contains("SM-G900"))
			{
				QualitySettings.SetQualityLevel(2);
			}
			
			// samsung GT-I9500, 1920x1080
			// samsung GT-I9505, 1920x1080
			if (SystemInfo.deviceModel.Contains("samsung GT-I95"))
			{
				QualitySettings.SetQualityLevel(2);
			}
			
			// samsung GT-I9300, 1280x720
			if (SystemInfo.deviceModel.Contains("samsung GT-I93"))
			{
				QualitySettings.SetQualityLevel(2);
			}
			break;
		default:
			QualitySettings.SetQualityLevel(3);
			break;
		}
	}
	
	/// <summary>
	/// Detects level changes made anywhere, e.g. a settings menu calling
	/// QualitySettings.SetQualityLevel, on the next frame.
	/// </summary>
	private void Update()
	{
		var level = QualitySettings.GetQualityLevel();
		if (_level != level)
		{
			_level = level;
			ApplyLevel();
			if (LevelChanged != null)
			{
				LevelChanged();
			}
		}
	}
	
	/// <summary>
	/// Assigning through the properties rather than the fields runs their setters, so fog, frame
	/// rate and shader LOD take effect immediately.
	/// </summary>
	private void ApplyLevel()
	{
		AudioDsp = CurrentLevel.AudioDsp;
		AudioAmbient = CurrentLevel.AudioAmbient;
		LevelFog = CurrentLevel.LevelFog;
		ProjectedShadow = CurrentLevel.ProjectedShadow;
		TargetFrameRate = CurrentLevel.TargetFrameRate;
		ShaderLod = CurrentLevel.ShaderLod;
		TerrainPixelError = CurrentLevel.TerrainPixelError;
		TerrainBaseMapDist = CurrentLevel.TerrainBaseMapDist;
		TerrainDetailLayerDistances = CurrentLevel.TerrainDetailLayerDistances;
		TerrainDetail = CurrentLevel.TerrainDetail;
		
		Debug.Log("Quality applied: " + QualitySettings.names[_level]);
	}
	
	/// <summary>
	/// Throws if the engine level is past the last index of _levels.
	/// </summary>
	private Level CurrentLevel { get { return _levels[_level]; } }
	
	public bool AudioDsp
	{
		get
		{ 
			return _audioDsp;
		}
		set
		{ 
			_audioDsp = value; 
		}
	}
	public bool AudioAmbient
	{
		get
		{ 
			return _audioAmbient;
		}
		set
		{ 
			_audioAmbient = value; 
		}
	}
	public bool LevelFog
	{ 
		get
		{ 
			return _levelFog;
		}
		set 
		{ 
			_levelFog = value; 
			// Setting this property also toggles scene fog globally.
			RenderSettings.fog = _levelFog;
		} 
	}
	public bool ProjectedShadow
	{ 
		get
		{ 
			return _projectedShadow;
		}
		set
		{
			_projectedShadow = value;
		} 
	}
	
	public int TargetFrameRate
	{
		get { return _targetFrameRate; }
		set
		{ 
			_targetFrameRate = value;
			Application.targetFrameRate = _targetFrameRate;
		}
	}
	
	public int ShaderLod
	{
		get	{ return _shaderLod; }
		set
		{ 
			_shaderLod = value; 
			Shader.globalMaximumLOD = _shaderLod;
		}
	}
	
	public int TerrainPixelError
	{
		get { return _terrainPixelError; }
		set { _terrainPixelError = value; }
	}
	
	public int TerrainBaseMapDist
	{
		get { return _terrainBaseMapDist; }
		set { _terrainBaseMapDist = value; }
	}
	
	public float[] TerrainDetailLayerDistances
	{
		get { return _terrainDetailLayerDistances; }
		set { _terrainDetailLayerDistances = value; }
	}
	
	public bool TerrainDetail
	{
		get { return _terrainDetail; }
		set { _terrainDetail = value; }
	}
}
