/*
 * Switches between the simple and zoomed crosshair overlays and starts on the simple one.
 * ShowScopeOfCurrentGun asks gunHanddle whether the current gun zooms, and HideAllCrosshairs turns
 * off both overlays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIcrosshairController : MonoBehaviour
{
	public static UIcrosshairController instance;

	[SerializeField] private GameObject zoomScope;
	[SerializeField] private GameObject simpleScope;

	[SerializeField] GunHanddle gunHanddle;

	private void Awake()
	{
		instance = this;
		ShowSimpleScope();
	}

	public void ShowZoomScope()
	{
		simpleScope.SetActive(false);
		zoomScope.SetActive(true);
	}

	public void ShowSimpleScope()
	{
		simpleScope.SetActive(true);
		zoomScope.SetActive(false);
	}

	public void ShowScopeOfCurrentGun()
	{
		bool isZoom = gunHanddle.isCurrentGunZoomed();
		if(isZoom)
		{
			ShowZoomScope();
		} else
		{
			ShowSimpleScope();
		}
	}

	public void HideAllCrosshairs()
	{
		simpleScope.SetActive(false);
		zoomScope.SetActive(false);
	}
}
