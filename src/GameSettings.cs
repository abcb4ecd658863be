/*
 * Maps Application.platform to one of four kinds: the WebGL, Android and iPhone players each get
 * their own, and every other platform counts as desktop.
 */
using UnityEngine;

public static class GameSettings {

	public enum PlatformTypes {web, android, ios, desktop};

	public static PlatformTypes getPlatform() {
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			return PlatformTypes.web;
		} else if (Application.platform == RuntimePlatform.Android) {
			return PlatformTypes.android;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return PlatformTypes.ios;
		}
		return PlatformTypes.desktop;
	}
}
