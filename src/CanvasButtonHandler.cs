/*
 * Highlights one shell icon by setting every icon in ShellIcon to half alpha, then setting the
 * chosen image to full alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasButtonHandler : MonoBehaviour {

	public Image[] ShellIcon;

	public void SwitchShellTo(Image TargetImage){
		Color temp = new Color();
		for (int i = 0; i < ShellIcon.Length; i++) {
			temp = ShellIcon [i].color;
			temp.a = 0.5f;
			ShellIcon [i].color = temp;
		}
		temp = TargetImage.color;
		temp.a = 1.0f;
		TargetImage.color = temp;
	}
}
