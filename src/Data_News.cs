/*
 * Loads one news entry: an image cached under the persistent data path's News folder, and a link
 * parsed from the url code. LoadData is a coroutine, so it must be driven by StartCoroutine or
 * another coroutine. The cache keeps the image bytes in a file named by the id, plus a .txt file
 * holding the source path. A download happens only when that .txt file is missing or records a
 * different path, and an error-free download rewrites both files.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public enum NewsLinkType { Url, Shop, Pack, InApp, None};

public class Data_News
{
	public int id;
	public Sprite sprite;
	public NewsLinkType linkType;
	public string urlPath;
	public int itemID;
	
    /// <summary>
    /// Ends with a slash so that file names can be appended directly.
    /// </summary>
    private string file_path = Application.persistentDataPath + "/News/";

    public Data_News()
    {
    }

    public IEnumerator LoadData(NewsBO newsBO)
    {
        id = newsBO.id;

        string file_news_text = string.Empty;
        bool haveFileCreate = false;
        Texture2D texture;

        if (HaveFileNews(newsBO.id.ToString()))
        {
            // Check Value
            file_news_text = LoadNewsText_Internal(newsBO.id.ToString());
            // A changed image path for the same id invalidates the cache, so the image is
            // downloaded again and the cached files are overwritten.
            if (file_news_text != newsBO.imagePath)
            {
                WWW www = new WWW(newsBO.imagePath);
                yield return www;

                // Only an error-free download is saved; the texture is taken from the request
                // either way.
                if (string.IsNullOrEmpty(www.error))
                    SaveFile(newsBO.id.ToString(), newsBO.imagePath, www.bytes);
                haveFileCreate = true;
                texture = www.texture;
            }
            else
            {
                WWW www = new WWW("file://" + file_path + newsBO.id.ToString());
                yield return www;
                haveFileCreate = true;
                texture = www.texture;
            }

        }
        else
        {
            // Create
            WWW www = new WWW(newsBO.imagePath);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
                SaveFile(newsBO.id.ToString(), newsBO.imagePath, www.bytes);
            haveFileCreate = true;
            texture = www.texture;
        }

        
        Rect rect = new Rect (0,0, texture.width, texture.height);

        sprite = Sprite.Create (texture, rect, new Vector2(0.5f, 0.5f));

        if (newsBO.url.Length > 0) {
            switch(newsBO.url[0]) {
			case 'U': //URL
				linkType = NewsLinkType.Url;
				urlPath = newsBO.url.Substring(2);
				break;
			case 'S': //Shop
				linkType = NewsLinkType.Shop;
				itemID = int.Parse(newsBO.url.Substring(2));
				break;
			case 'P': //Package
				linkType = NewsLinkType.Pack;
				itemID = int.Parse(newsBO.url.Substring(2));
				break;
			case 'I': //Inapp
				linkType = NewsLinkType.InApp;
				itemID = int.Parse(newsBO.url.Substring(2));
				break;
			}
        } else { linkType = NewsLinkType.None; }
    }

    /// <summary>
    /// Checks only the .txt path record; whether the image file itself exists is not checked.
    /// </summary>
    private bool HaveFileNews(string file_name)
    {
        string path_file = file_path + file_name + ".txt";
        if (File.Exists(path_file)) { return true; }
        return false;
    }

    private string LoadNewsText_Internal(string file_name)
    {
        string path_file = file_path + file_name + ".txt";
        string text = File.ReadAllText(path_file);
        return text;
    }

    /// <summary>
    /// Creates the News folder on first use, then writes the path record and the raw bytes,
    /// overwriting any earlier files.
    /// </summary>
    private void SaveFile(string file_name, string imagePath, byte[] image_byte)
    {
        string path_file = file_path + file_name;
        if (!Directory.Exists(file_path))
        {
            Directory.CreateDirectory(file_path);
        }

        // Save Text File
        File.WriteAllText(path_file + ".txt", imagePath);

        // Save Image File
        File.WriteAllBytes(path_file, image_byte);
    }
}
