/*
 * Static store for pixel pictures, split into three keyed maps. Profiles are keyed by picture id
 * and record the base type and a finished flag. Base data is keyed by type id, loaded from bundled
 * resources, and holds a palette and a grid of palette indices. Local data is each picture's
 * painting progress. Profiles persist in one binary file, and each picture's progress persists as
 * a .datas grid plus a .png. LoadBasePixel for a type must run before LoadLocalPixel,
 * GetEmptyLocalData or BuildCompletedPic use that type. A profile must exist before LoadLocalPixel
 * or SaveLocalPixel is called for its id.
 */
using System.Collections.Generic;
using System.IO;
using Libra.Collections.Generic;
using Libra.Util;
using UnityEngine;

public struct PixelProfile
{
	public int id;
	public int typeID;
	public bool finish;

	/// <summary>
	/// The -1 ids mark a profile that refers to no picture.
	/// </summary>
	public static PixelProfile invalid
	{
		get
		{
			PixelProfile invalidProfile;
			invalidProfile.id = -1;
			invalidProfile.typeID = -1;
			invalidProfile.finish = false;
			return invalidProfile;
		}
	}
	
	public static bool operator ==(PixelProfile a, PixelProfile b)
	{
		return a.id == b.id && a.typeID == b.typeID && a.finish == b.finish;
	}

	public static bool operator !=(PixelProfile a, PixelProfile b)
	{
		return a.id != b.id || a.typeID != b.typeID || a.finish != b.finish;
	}

	public override bool Equals(object obj)
	{
		if (obj != null && obj.GetType() == typeof(PixelProfile))
		{
			var t = (PixelProfile) obj;
			return t == this;
		}

		return false;
	}

	/// <summary>
	/// The shift depends on finish, so finished and unfinished profiles hash apart: id 3 with
	/// typeID 5 gives 196613 unfinished and 393221 finished.
	/// </summary>
	public override int GetHashCode()
	{
		if (finish)
		{
			return id << 17 | typeID;
		}

		return id << 16 | typeID;
	}
}

/// <summary>
/// The first dimension of datas is width and the second is height. A 0 entry is an empty cell, and
/// n uses colorList[n-1].
/// </summary>
public class PixelBaseData
{
	public Texture2D pic;
	public IList<Color> colorList;
	public byte[,] datas;

	public int width
	{
		get { return datas.GetLength(0); }
	}

	public int height
	{
		get { return datas.GetLength(1); }
	}

}

public class PixelLocalData
{
	public Texture2D pic;
	public byte[,] datas;
	public int width
	{
		get { return datas.GetLength(0); }
	}

	public int height
	{
		get { return datas.GetLength(1); }
	}
}


public class PixelUtil  
{
	public static readonly string PixelProfileName = "pixel";
	
	public static readonly string PixelDataFileName = ".datas";
	public static readonly string PixelPNGFileName = ".png";
	public static readonly string PixelPath = Application.persistentDataPath + "/Pixel/";
	
	/// <summary>
	/// Pixels per grid cell in the number texture; the half is 12 by integer division.
	/// </summary>
	public static readonly int NumPixelSize = 25;
	public static readonly int HalfNumPixelSize = NumPixelSize / 2;
	
	private static ListDictionary<int,PixelProfile> k_CurrPicProfileDic = new ListDictionary<int, PixelProfile>();
	private static Dictionary<int,PixelLocalData> k_CurrPicDataDic = new Dictionary<int, PixelLocalData>();
	private static Dictionary<int,PixelBaseData> k_BasePicDataDic = new Dictionary<int, PixelBaseData>();

	public static IList<PixelProfile> PixelProfileList { get { return k_CurrPicProfileDic.Values; } }

	public static PixelLocalData GetLocalData(int id)
	{
		if (k_CurrPicDataDic.ContainsKey(id))
		{
			return k_CurrPicDataDic[id];
		}

		// Null means LoadLocalPixel has not yet run for this id.
		return null;
	}

	public static PixelBaseData GetBaseData(int typeID)
	{
		// Throws KeyNotFoundException if LoadBasePixel has not run for this type.
		return k_BasePicDataDic[typeID];
	}

	public static string GetPNGFilePath(int id)
	{
		return PixelPath + id + PixelPNGFileName;
	}

	public static bool ExistProfile(int id)
	{
		return k_CurrPicProfileDic.ContainsKey(id);
	}

	public static PixelProfile GetProfile(int id)
	{
		return k_CurrPicProfileDic[id];
	}

	public static void DeleteProfile(int id)
	{
		if (k_CurrPicProfileDic.ContainsKey(id))
		{
			k_CurrPicProfileDic.Remove(id);
		}
	}
	
	public static void ModifyProfile(int id, int typeID, bool finish)
	{
		if (k_CurrPicProfileDic.ContainsKey(id))
		{
			// PixelProfile is a struct, so the edited copy must be written back into the map.
			var profile = k_CurrPicProfileDic[id];
			profile.typeID = typeID;
			profile.finish = finish;
			k_CurrPicProfileDic[id] = profile;
		}
		else
		{
			PixelProfile newProfile;//new profile
			newProfile = new PixelProfile();
			newProfile.id = id;
			newProfile.typeID = typeID;
			newProfile.finish = finish;
			k_CurrPicProfileDic.Add(id, newProfile);
		}
	}

	public static void SaveProfile()
	{
		if (!Directory.Exists(PixelPath))
		{
			Directory.CreateDirectory(PixelPath);
		}
        
		// The file layout is an int count, then for each profile an int id, an int typeID and a
		// bool finish; LoadProfile reads the same layout.
		FileUtil.SaveLocalFile(PixelPath + PixelProfileName,delegate(BinaryWriter bw)
		{
			var count = k_CurrPicProfileDic.Count;
			bw.Write(count);
			var enumerable = k_CurrPicProfileDic.Values;
			foreach (var pixelProfile in enumerable)
			{
				bw.Write(pixelProfile.id);
				bw.Write(pixelProfile.typeID);
				bw.Write(pixelProfile.finish);
			}
		});
	}

	public static void LoadProfile()
	{
		if (File.Exists(PixelPath + PixelProfileName))
		{
			// With no saved file, the profiles already in memory are kept unchanged.
			FileUtil.LoadLocalFile(PixelPath + PixelProfileName, delegate(BinaryReader br)
			{
				k_CurrPicProfileDic.Clear();
				var count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					PixelProfile newProfile;
					newProfile.id = br.ReadInt32();
					newProfile.typeID = br.ReadInt32();
					newProfile.finish = br.ReadBoolean();
					k_CurrPicProfileDic.Add(newProfile.id, newProfile);
				}
			});

		}
	}

	public static void LoadBasePixel(int typeID)
	{
		PixelBaseData pixelConfig = new PixelBaseData();
		pixelConfig.pic = ResourcesLoad.LoadResComponent<TextureInfo>(AssetPathUtil.GetPixelPic(typeID)).texture;
		pixelConfig.colorList = new List<Color>();

		// The resource layout is an int color count, three ints 0-255 per color (alpha fixed at
		// 1), an int width, an int height, then width*height bytes, row by row.
		byte[] bytes = ResourcesLoad.LoadRes<TextAsset>("PixelData/" + typeID + "d").bytes;
		MemoryStream ms = new MemoryStream(bytes);
		BinaryReader br = new BinaryReader(ms);
		var count = br.ReadInt32();
		
		for (int i = 0; i < count; i++)
		{
			float r = br.ReadInt32() / 255f;
			float g = br.ReadInt32() / 255f;
			float b = br.ReadInt32() / 255f;
			pixelConfig.colorList.Add(new Color(r, g, b, 1));
		}
		
		int width = br.ReadInt32();
		int height = br.ReadInt32();
		
		pixelConfig.datas = new byte[width, height];
		
		for (int h = 0; h < height; h++)
		{
			for (int w = 0; w < width; w++)
			{
				pixelConfig.datas[w, h] = br.ReadByte();
			}
		}
		br.Close();
		ms.Close();
		
		// Dictionary.Add throws if this type was already loaded.
		k_BasePicDataDic.Add(typeID,pixelConfig);
	}
	
	public static void SaveLocalPixel(int id)
	{

		if (!Directory.Exists(PixelPath))
		{
			Directory.CreateDirectory(PixelPath);
		}
		
		var profile = k_CurrPicProfileDic[id];
		var pixelLocalData = k_CurrPicDataDic[profile.id];

		FileUtil.SaveLocalFile(PixelPath + profile.id + PixelDataFileName,delegate(BinaryWriter bw)
		{
			var width = pixelLocalData.width;
			var height = pixelLocalData.height;
            
			bw.Write(width);
			bw.Write(height);

			// Rows are written bottom to top with x inner, the order LoadLocalPixel reads back.
			for (int h = 0; h < height; h++)
			{
				for (int w = 0; w < width; w++)
				{
					bw.Write(pixelLocalData.datas[w, h]);
				}
			}
		});
		
		// save pic to png 
		File.WriteAllBytes(GetPNGFilePath(profile.id), pixelLocalData.pic.EncodeToPNG());
	}

	public static void LoadLocalPixel(int id)
	{
		var profile = k_CurrPicProfileDic[id];
		
		var dataPath = PixelPath + profile.id + PixelDataFileName;
		var picPath = PixelPath + profile.id + PixelPNGFileName;

		PixelLocalData localData = new PixelLocalData();
		if (k_CurrPicProfileDic[id].finish)
		{
			// 如果完成，矢量数据为base data中的，图片优先读取png，否则用base data 的color数据生成
			localData.datas = k_BasePicDataDic[profile.typeID].datas;
			if (File.Exists(picPath))
			{
				localData.pic = _LoadPic(picPath, localData.width, localData.height);
			}
			else
			{
				localData.pic = BuildCompletedPic(profile.typeID);
			}
		}
		else if (File.Exists(dataPath))
		{
			// 如果存在保存记录，则读取矢量数据和png图片
			FileUtil.LoadLocalFile(dataPath, delegate(BinaryReader br)
			{
				var width = br.ReadInt32();
				var height = br.ReadInt32();
				
				localData.datas = new byte[width, height];
				
				for (int h = 0; h < height; h++)
				{
					for (int w = 0; w < width; w++)
					{
						localData.datas[w, h] = br.ReadByte();
					}
				}
			});
            
			localData.pic = _LoadPic(picPath, localData.width, localData.height);
		}
		else
		{
			// 如果不存在记录，则新建一张空白图片返回，初始化矢量图数据
			localData = GetEmptyLocalData(profile.typeID);
		}


		// Add throws if this id's local data is already loaded.
		k_CurrPicDataDic.Add(profile.id, localData);

	}

	public static Texture2D GetNumPic(int typeID)
	{
		return ResourcesLoad.LoadResComponent<TextureInfo>(AssetPathUtil.GetPixelNumPic(typeID)).texture;
	}
	
	public static PixelLocalData GetEmptyLocalData(int typeID)
	{
		PixelBaseData config = k_BasePicDataDic[typeID];
		PixelLocalData localData = new PixelLocalData();
		var width = config.width;
		var height = config.height;
		localData.datas = new byte[width, height];
		localData.pic = _BuildEmptyPic(width, height);
		return localData;
	}

	public static Texture2D BuildCompletedPic(int typeID)
	{
		var pbd = k_BasePicDataDic[typeID];
		var width = pbd.width;
		var height = pbd.height;
		Texture2D pic = new Texture2D(width, height, TextureFormat.ARGB32, false);
		pic.filterMode = FilterMode.Point;
		
		Color emptyColor = new Color(1, 1, 1,0);
		
		for (int h = 0; h < height; h++)
		{
			for (int w = 0; w < width; w++)
			{
				var data = pbd.datas[w, h];
				// Index 0 stays transparent; any other index n picks palette entry n-1, so 3 gives
				// the third color.
				pic.SetPixel(w, h, data > 0 ? pbd.colorList[data - 1] : emptyColor);
			}
		}
		pic.Apply(false);

		return pic;
	}

	
	static Texture2D _LoadPic(string path, int width, int height)
	{
		byte[] bytes = File.ReadAllBytes(path);
		Texture2D localPic = new Texture2D(width, width, TextureFormat.ARGB32, false);
		localPic.filterMode = FilterMode.Point;
            
		// LoadImage resizes the texture to the PNG's own dimensions.
		localPic.LoadImage(bytes);
		localPic.Apply(false);

		return localPic;
	}

	static Texture2D _BuildEmptyPic(int width, int height)
	{
		Texture2D pic = new Texture2D(width, height, TextureFormat.ARGB32, false);
		pic.filterMode = FilterMode.Point;
		
		Color emptyColor = new Color(1, 1, 1,0);
		
		for (int h = 0; h < height; h++)
		{
			for (int w = 0; w < width; w++)
			{
				pic.SetPixel(w, h, emptyColor);
			}
		}
		
		pic.Apply(false);
		
		return pic;
	}
}
