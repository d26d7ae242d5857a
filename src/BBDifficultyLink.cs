using System.Collections;

/// <summary>
/// A roll link whose action shows the roll intro popup before the dice are thrown.
/// </summary>
public class BBDifficultyLink : BBRollLink
{
	public BBDifficultyLink(Hashtable aRecord) : base(aRecord)
	{
	}
}
