using UnityEngine;
using System.IO;
using System;
using Utility;

//二进制实现玩家数据类helper：根据需求扩展自定义PlayerDataHelper，不影响RefDataManager，完全解耦
public class DefaultPlayerDataHelper : PlayerDataHelperBase
{
    private byte[] m_EncryptBytes;

    public DefaultPlayerDataHelper()
    {
        // The type name is the key, so Load and Save stay symmetric only while the name stays the
        // same.
        m_EncryptBytes = Utility.Converter.GetBytes(typeof(DefaultPlayerDataHelper).ToString());
    }

    /// <summary>
    /// Returns null only for an empty path. A missing file, a short read or any parse exception
    /// gives a fresh default PlayerData; a file that exists but fails to load is first copied to
    /// path + ".bak", so the next save cannot overwrite the only copy of the old progress.
    /// </summary>
    public override PlayerData Load(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Load Player data path is empty");
            return null;
        }
        try
        {
            if (!File.Exists(path))
            {
                throw new Exception("Load Player data file is not exist " + path);
            }
            else
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    byte[] bytes = new byte[fs.Length];
                    // A single Read call is assumed to fill the buffer. Any bytes left unread stay
                    // zero before the XOR.
                    fs.Read(bytes, 0, bytes.Length);
                    Encryption.GetSelfXorBytes(bytes, m_EncryptBytes);
                    return ParsePlayerData(bytes);
                }
            }
        }
        catch (Exception)
        {
            Debug.Log("Load From Original");
            if (File.Exists(path))
            {
                File.Copy(path, path + ".bak", true);
            }
            return new PlayerData();
        }
    }

    // 对数据进行保存
    public override void Save(PlayerData data, string path)
    {
        if (data == null)
        {
            Debug.LogError("SavePlayerdata data is null");
            return;
        }
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("SavePlayerdata path is empty");
            return;
        }
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8))
            {
                data.DataToBytes(bw);
                // The bytes are taken while the writer is still open. The writer may buffer, so
                // this relies on it having flushed to the MemoryStream.
                byte[] bytes = ms.ToArray();
                Encryption.GetSelfXorBytes(bytes, m_EncryptBytes);
                // This overwrites the file directly. A failure part way through can leave a
                // truncated save, and Load would then fall back to a new PlayerData.
                File.WriteAllBytes(path, bytes);
            }
        }
    }

    private PlayerData ParsePlayerData(byte[] bytes)
    {
        PlayerData data = new PlayerData();
        int index = 0;
        data.ParseData(bytes, ref index);
        return data;
    }

    public override void OnDestory()
    {
        
    }
}
