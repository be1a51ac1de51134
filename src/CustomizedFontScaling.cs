/*
 * Serializable holder of one font scale per supported language, each field starting at -1 until a
 * value is assigned, for example in the inspector.
 */
using System;

[Serializable]
public class CustomizedFontScaling
{
	public float 				Chinese 				= -1f;
	public float 				Dutch 					= -1f;
	public float 				English 				= -1f;
	public float 				French 					= -1f;
	public float 				German 					= -1f;
	public float 				Italian 				= -1f;
	public float 				Japanese 				= -1f;
	public float 				Spanish 				= -1f;
	public float 				Swedish 				= -1f;
	public float 				Faroese 				= -1f;
	public float 				Korean 					= -1f;
}
