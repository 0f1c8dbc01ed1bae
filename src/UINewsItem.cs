/*
 * Shows one clickable news page. SetData stores the news entry and its sprite. A pointer click
 * plays a sound and acts on the entry's link type: a URL opens in the browser, and the other
 * listed types ask UIInbox to close and open the shop at the entry's item id. Each click is also
 * logged to Firebase as a read_news event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UINewsItem : MonoBehaviour, IPointerClickHandler
{
	public Data_News news;
	public Image image;

	public void SetData(Data_News _news)
	{
		news = _news;
		image.sprite = _news.sprite;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		//play sound
		FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);

		// Link types with no case here do nothing, but the analytics event below is still logged.
		switch(news.linkType)
		{
		case NewsLinkType.Url:
			Application.OpenURL(news.urlPath);
			break;
		case NewsLinkType.Pack:
			UIInbox.instance.Internal_News_OpenShop(news.itemID);
			break;
		case NewsLinkType.Shop:
			UIInbox.instance.Internal_News_OpenShop(news.itemID);
			break;
		case NewsLinkType.InApp:
			UIInbox.instance.Internal_News_OpenShop(news.itemID);
			break;
		}

		//Firebase log event read_news
		if(FirebaseManager.Instance.IsInitialized)
		{
			FirebaseAnalyticPackage pack = new FirebaseAnalyticPackage(FirebaseAnalyticsDefine.event_read_news);
			pack.AddContainer(FirebaseAnalyticsDefine.param_news_id, news.id.ToString());
			pack.AddContainer(FirebaseAnalyticsDefine.param_news_type, news.linkType.ToString());

			FirebaseManager.Instance.AnalyticsLogEvent(pack);
		}
	}
}
