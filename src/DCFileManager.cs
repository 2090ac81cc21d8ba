using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// Files under Application.persistentDataPath, kept as JSON. Each file's body is cached by full
/// path, so every reader of a name shares one instance; a file whose write time differs from the
/// one it was last read or written at is read again.
/// </summary>
public static class DCFileManager {
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
	static readonly Dictionary<string, DCFileData> cache = new Dictionary<string, DCFileData>();

	static string FilePath(string name) {
		return Path.GetFullPath(Path.Combine(Application.persistentDataPath, name + DCConst.fileExtString));
	}

	static DateTime WriteTime(string path) {
		return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
	}

	public static DCFileData getFileData(string name) {
		string path = FilePath(name);
		DCFileData data;
		if (!cache.TryGetValue(path, out data)) {
			data = new DCFileData();
			cache.Add(path, data);
		}
		return data;
	}

	public static T readFileBodyT<T>(string name) where T : class, new() {
		string path = FilePath(name);
		DCFileData data = getFileData(name);
		DateTime stamp = WriteTime(path);
		if (data.FileBody is T && data.stamp == stamp) {
			return (T)data.FileBody;
		}
		T body = null;
		if (File.Exists(path)) {
			try {
				body = JsonSerializer.Deserialize<T>(File.ReadAllBytes(path), options);
			} catch (Exception e) {
				Debug.LogWarning("unreadable file " + path + ": " + e.Message);
			}
		}
		data.FileBody = body ?? new T();
		data.stamp = stamp;
		return (T)data.FileBody;
	}

	public static void writeCacheFile(string name) {
		string path = FilePath(name);
		DCFileData data = getFileData(name);
		if (data.FileBody == null) {
			return;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, JsonSerializer.SerializeToUtf8Bytes(data.FileBody, data.FileBody.GetType(), options));
		data.stamp = WriteTime(path);
	}

	public static byte[] ToByteArray<T>(T obj) {
		return JsonSerializer.SerializeToUtf8Bytes(obj, options);
	}

	public static T ByteArrayToObject<T>(byte[] bytes) {
		return JsonSerializer.Deserialize<T>(bytes, options);
	}
}
