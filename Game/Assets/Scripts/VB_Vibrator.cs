/*
 * Declares the vibration movement modes and power levels as two enums.
 */
using UnityEngine;
	
public enum VibratingMvmt{
	TranslationOnly,
	WithRotation
}
public enum VibratingPower{
	NoMove,
	Normal,
	Hard,
	FuckIt
}
