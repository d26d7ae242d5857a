using UnityEngine;

/// <summary>
/// Shows one page of the master layout at a time.
/// </summary>
public class BBPageFlipper : MonoBehaviour
{
	public int pageIndex;
	public BBMasterLayout masterLayout;

	public void BBFlipForward()
	{
	}

	public void BBFlipBackward()
	{
	}

	public void doSectionChangeFlip(bool animated)
	{
	}
}
