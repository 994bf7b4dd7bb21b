/*
 * Loads the text of one language for NLocalize. LoadURL waits until the frame's resource manager
 * exists and is ready. If m_FilePath is listed in its WebDownloadDic, it downloads that asset
 * bundle and reads the main TextAsset, falling back to Resources on error; otherwise it reads from
 * Resources under the manager's root path. The text ends up in LanguageData, which LoadFile yields
 * last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SELSATIX.U3D.Utilities
{
	/// <summary>
	/// 项目中的多语言处理实例类
	/// 
	/// Prefab化的多语言真正执行类
	/// </summary>
	public class NLanguage : MonoBehaviour
	{
		/// <summary>
		/// 该脚本实例的唯一名字 英文名
		/// </summary>
		public string m_LanguageName;

		public string m_FilePath;

		private string LanguageData;

		public IEnumerator LoadURL()
		{

			#region 资源管理器没初始化就不进行任何操作
			while (SELSATIX.U3D.Frame.NFrame.ResourceManager == null)
			{
				yield return 0;
			}
			while (SELSATIX.U3D.Frame.NFrame.ResourceManager.IsReady == false)
			{
				yield return 0;
			}
			#endregion

			#region 促发模式 单机加载
			if (SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic != null
				&& SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic.ContainsKey(m_FilePath))
			{
				Dictionary<string, NWebSetingData> tmpD = SELSATIX.U3D.Frame.NFrame.ResourceManager.WebDownloadDic;
				// Caching by GetVersion means a changed version fetches the bundle again instead
				// of reusing the cached copy.
				WWW www = WWW.LoadFromCacheOrDownload(tmpD[m_FilePath].URL, SELSATIX.U3D.Frame.NFrame.ResourceManager.GetVersion);

				yield return www;

				while (www.isDone == false)
				{
					yield return 0;
				}

				if (www.isDone && string.IsNullOrEmpty(www.error))
				{
					AssetBundle bundle = www.assetBundle;
					TextAsset Text = bundle.mainAsset as TextAsset;
					LanguageData = Text.text;
					// Unload(false) frees the bundle, while the text already copied into
					// LanguageData stays.
					bundle.Unload(false);
					www.Dispose();
					yield break;
				}

				www.Dispose();

				IEnumerator<ResourceRequest> IENR = LocalRead(SELSATIX.U3D.Frame.NFrame.ResourceManager.GetRootPath + m_FilePath);

				// LocalRead is stepped by hand, one step per frame; its last Current is the
				// finished ResourceRequest.
				while (IENR.MoveNext())
				{
					yield return 0;
				}

				TextAsset Text2 = IENR.Current.asset as TextAsset;
				LanguageData = Text2.text;

				yield break;

			}
			#endregion

			#region 不是本机端 从本地读取 
			{
				IEnumerator<ResourceRequest> IENR = LocalRead(SELSATIX.U3D.Frame.NFrame.ResourceManager.GetRootPath + m_FilePath);

				while (IENR.MoveNext())
				{
					yield return 0;
				}

				TextAsset Text2 = IENR.Current.asset as TextAsset;
				LanguageData = Text2.text;
			}
			#endregion
		}

		#region 外部接口
		public IEnumerator<string> LoadFile()
		{
			// Yields null each frame while loading and then the text as its final item, so a
			// caller steps it to the end and reads Current.
			IEnumerator IEN = LoadURL();

			while (IEN.MoveNext())
			{
				yield return null;
			}

			yield return LanguageData;
		}

		#endregion

		#region 资源加载
		/// <summary>
		/// 主线程加载读取文件
		/// </summary>
		/// <returns>The read.</returns>
		/// <param name="Path">Path.</param>
		public IEnumerator<ResourceRequest> LocalRead(string Path)
		{
			ResourceRequest quset = Resources.LoadAsync(Path);

			while (quset.isDone == false)
			{
				yield return null;
			}

			yield return quset;
		}
		#endregion
	}
}
