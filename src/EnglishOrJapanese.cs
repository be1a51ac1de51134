/// <summary>
/// Chooses between English and Japanese, with ENGLISH as the zero default.
/// </summary>
public enum EnglishOrJapanese
{
	ENGLISH,
	JAPANESE
}
