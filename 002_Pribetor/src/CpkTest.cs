/*
 * Installs a CPK archive from a remote folder into CriWare's install path, binds it to a
 * CriFsBinder, and shows one image from it as a sprite. OnEnable builds the binder and paths.
 * OnDisable stops pending installs, unbinds and disposes the binder. The install button runs
 * install, then bind, then load, in that order.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class CpkTest : MonoBehaviour
{
	const string RemoteUrl = "http://192.168.56.222/AssetBundleTest/";
	const string ImageFilename = "bg/bg_title_01.png";
	const string CpkFilename = "test.cpk";

	private string localCpkPath;
	private string localImagePath;
	private string remoteCpkPath;

	private CriFsBinder binder;
	private uint bindId;
	private Sprite sprite;

	/// <summary>
	/// Install keeps its in-flight request at request_index so reset can stop it. The slot is
	/// cleared when the request finishes.
	/// </summary>
	private CriFsInstallRequest[] installRequest = new CriFsInstallRequest [2];

	public Image image;

	void OnEnable()
	{
		binder = new CriFsBinder();
		localCpkPath = Path.Combine(CriWare.installTargetPath, CpkFilename);
		localImagePath = Path.Combine(CriWare.installTargetPath, ImageFilename);
		remoteCpkPath = Path.Combine(RemoteUrl, CpkFilename);
	}

	void OnDisable()
	{
		reset();
		UnbindCpk();
		binder.Dispose();
		binder = null;
	}

	void reset()
	{
		foreach (var t in installRequest)
		{
			if (t != null)
			{
				t.Stop();
			}
		}

		if (sprite)
		{
			sprite = null;
		}

		UnbindCpk();
	}

	void UnbindCpk()
	{
		// A bindId of 0 means nothing is bound. Resetting it to 0 makes repeated calls do nothing.
		if (bindId > 0) {
			CriFsBinder.Unbind(bindId);
			bindId = 0;
		}
	}

	public void OnClickInstallButton()
	{
		StartCoroutine(InstallAndBindCpk());
	}

	IEnumerator InstallAndBindCpk()
	{
		UnbindCpk();
		// Each step waits for the previous one, so binding sees the finished file and loading
		// starts after the bind attempt.
		yield return StartCoroutine(Install(remoteCpkPath, localCpkPath, 0));
		yield return StartCoroutine(BindCpk(localCpkPath));
		StartCoroutine(LoadImageFile(localImagePath));
	}

	IEnumerator Install(string src_path, string install_path, int request_index)
	{
		installRequest[request_index] = CriFsUtility.Install(null, src_path, install_path);
		yield return installRequest[request_index].WaitForDone(this);
		if (installRequest[request_index].error == null)
		{
		}
		// The slot is cleared whether or not there was an error.
		installRequest[request_index] = null;
	}

	IEnumerator BindCpk(string path)
	{
		UnbindCpk();
		var request = CriFsUtility.BindCpk(binder, path);
		yield return request.WaitForDone(this);
		if (request.error == null)
		{
			// On failure bindId stays 0, since UnbindCpk cleared it beforehand.
			bindId = request.bindId;
		}
	}

	IEnumerator LoadImageFile(string path)
	{
		var request = CriFsUtility.LoadFile(binder, "/bg/bg_title_01.png", 1048576);
		yield return request.WaitForDone(this);

		if (request.error == null)
		{
			// The old sprite and its texture are destroyed before they are replaced, so repeated
			// loads don't pile up textures.
			if (sprite)
			{
				Destroy(sprite.texture);
				Destroy(sprite);
			}
			// LoadImage resizes this 1×1 texture to the decoded image's size. A zero pivot anchors
			// the sprite at its bottom-left.
			Texture2D texture = new Texture2D(1, 1);
			texture.LoadImage(request.bytes);
			image.sprite = sprite = Sprite.Create(texture,new Rect(0f, 0f, 1440, 1920),Vector2.zero);
		}
	}

}
