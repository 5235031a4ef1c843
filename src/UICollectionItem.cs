/*
 * Shows one collection slot, either a boss or an item, whose id comes from the GameObject's name.
 * Start caches the sprite and collider and calls Show. Show loads the real image and enlarges the
 * collider when the entry is unlocked, or shows a placeholder with a tiny collider otherwise.
 * OnClick opens the detail view only for unlocked entries.
 */
using UnityEngine;

public class UICollectionItem : MonoBehaviour
{

		public enum CollectionType
	{
		BOSS = 0,
		ITEM = 1
	}

		public CollectionType type;
		UI2DSprite itemImg;

		/// <summary>
		/// The id stays -1 until Start parses the name, and OnEnable relies on this to skip
		/// reloading before setup.
		/// </summary>
		long id = -1;

		bool locked = true;

		private BoxCollider col;

		void Start ()
		{	
				// long.Parse requires the object name to be a plain number, such as 12.
				id = long.Parse (gameObject.name);
				this.itemImg = GetComponentInChildren<UI2DSprite> ();
				this.col = GetComponent<BoxCollider> ();
				
				this.Show ();
		
				// Image depth 3 above the slot's depth 2 keeps the image drawn on top.
				GetComponent<UIWidget> ().depth = 2;
				this.itemImg.depth = 3;

		}

		public void Show ()
		{
				Sprite sprite = null;
		
				if (type == CollectionType.BOSS && ScenarioService.IsBossUnlocked (id)) {
						sprite = ResManager.Instance.LoadSprite (ResourceType.BOSS_IMG, id);
						locked = false;
						col.size = new Vector3 (128, 128, 0);
				} else if (type == CollectionType.ITEM && ItemService.IsItemBought (id)) {
						sprite = ResManager.Instance.LoadSprite (ResourceType.ITEM_IMG, id);
						locked = false;
						col.size = new Vector3 (128, 128, 0);
				} else {
						sprite = ResManager.Instance.UndefineIcon ();
						// A 1 by 1 collider makes locked slots almost impossible to tap.
						col.size = new Vector3 (1, 1, 0);
				}
		
				if (sprite != null) {
						this.itemImg.sprite2D = sprite;
				}
		
		
		
				if (sprite == ResManager.Instance.UndefineIcon ()) {
						itemImg.transform.localScale = Vector3.one;
						itemImg.transform.localPosition = Vector3.zero;
						this.itemImg.width = 120;
						this.itemImg.height = 120;
			
				} else if (type == CollectionType.BOSS) {

						// Boss art is set to its pixel size and then scaled to 0.26, so a
						// 480-pixel sprite ends up about 125 units wide.
						itemImg.MakePixelPerfect ();
						itemImg.transform.localScale = new Vector3 (0.26f, 0.26f, 1);
						itemImg.transform.localPosition = new Vector3 (0, 5, 0);
						
			
				} else if (type == CollectionType.ITEM) {
						this.itemImg.width = 120;
						this.itemImg.height = 120;
						itemImg.transform.localScale = Vector3.one;
						itemImg.transform.localPosition = Vector3.zero;
				}
	
		}

		void OnEnable ()
		{
				if (this.itemImg != null && itemImg.sprite2D == null && id > -1) {
						if (type == CollectionType.BOSS) {
								this.itemImg.sprite2D = ResManager.Instance.LoadSprite (ResourceType.BOSS_IMG, id);
						} else {
								this.itemImg.sprite2D = ResManager.Instance.LoadSprite (ResourceType.ITEM_IMG, id);
						}
			
				}
		}

		public void OnClick ()
		{

				if (!locked) {
						if (type == CollectionType.BOSS) {
								CollectionHandler.Instance.ShowBossDetail (id);
								
						} else {
								CollectionHandler.Instance.ShowItemDetail (id);
						}
				}
		}
}
