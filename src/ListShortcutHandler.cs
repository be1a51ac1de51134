/*
 * Highlights the shortcut that matches the item a snappable list has scrolled to. Shortcuts are
 * this object's children, sorted left to right. With sprites, each icon rests at half alpha and
 * the current one is fully opaque; without sprites, only the current child is shown. A
 * ShortcutPanel on the same object can rebuild the shortcuts, and the flags in addedHandlers
 * record each subscription so it is added once and removed only if it was added.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListShortcutHandler : MonoBehaviour
{
	public ScrollableList list;
	public bool useSprites = true;
	
	List<Transform> shortcutTransforms;
	List<tk2dSprite> shortcutIcons;
	int currentIndex;
	ShortcutEventTypes addedHandlers;

	void Awake()
	{
		this.addedHandlers = ShortcutEventTypes.None;
		
		ShortcutPanel shortcutPanel = GetComponent<ShortcutPanel>();
		if( shortcutPanel != null )
		{
			shortcutPanel.Updated += this.panel_Updated;
			addedHandlers |= ShortcutEventTypes.PanelUpdate;
		}
	}

	void Start()
	{
		ShortcutPanel shortcutPanel = GetComponent<ShortcutPanel>();
		if( shortcutPanel != null )
			shortcutPanel.CreateShortcuts();

		this.InitShortcutSprites();

		// The flag check stops a rerun of Start from panel_Updated from subscribing SetIndex a
		// second time.
		if( this.list != null && this.list.IsSnappableList && !this.HandlerIsRegistered( ShortcutEventTypes.SetIndex ) )
		{
			this.list.OnScrolledToItem += this.SetIndex;
			this.addedHandlers |= ShortcutEventTypes.SetIndex;
		}
	}

	void OnDestroy()
	{
		ShortcutPanel shortcutPanel = GetComponent<ShortcutPanel>();
		if( shortcutPanel != null && this.HandlerIsRegistered( ShortcutEventTypes.PanelUpdate ) )
		{
			shortcutPanel.Updated -= this.panel_Updated;
			addedHandlers = addedHandlers & ~(ShortcutEventTypes.PanelUpdate);
		}

		if( this.list != null && this.list.IsSnappableList && this.HandlerIsRegistered( ShortcutEventTypes.SetIndex ) )
		{
			this.list.OnScrolledToItem -= this.SetIndex;
			addedHandlers = addedHandlers & ~(ShortcutEventTypes.SetIndex);
		}
	}

	void InitShortcutSprites()
	{
		this.shortcutTransforms = new List<Transform>( this.transform.childCount );
		this.shortcutIcons = new List<tk2dSprite>();
		for( int i = 0; i < this.transform.childCount; i++ )
		{
			Transform t = this.transform.GetChild( i );
			if( !this.useSprites )
				t.gameObject.SetActive( false );
			
			this.shortcutTransforms.Add( t );
		}
		// Sorted by world x, so index i is the i-th shortcut from the left.
		this.shortcutTransforms.Sort( new HorizontalCompare() );
		
		if( this.useSprites )
		{
			foreach( Transform t in this.shortcutTransforms )
			{
				tk2dSprite s = t.GetComponent<tk2dSprite>();
				if( s != null )
				{
					this.SetSpriteAlpha( s, 0.5f );
					this.shortcutIcons.Add( s );
				}
			}
		}
	}
	
	bool HandlerIsRegistered( ShortcutEventTypes comparison )
	{
		return (this.addedHandlers & comparison) == comparison;
	}
	
	void panel_Updated( object sender, System.EventArgs e )
	{
		int lastIndex = this.currentIndex;

		// Redo the shortcuts; the old index may lie beyond fewer of them
		this.Start();
		// Start has rebuilt every icon at half alpha, and resetting to 0 lets SetIndex dim a slot
		// that still exists before it restores the saved index.
		this.currentIndex = 0;
		this.SetIndex( lastIndex );
	}
	
	void SetSpriteAlpha( tk2dSprite sprite, float alpha )
	{
		Color c = sprite.color;
		c.a = alpha;
		sprite.color = c;
	}


	public void SetIndex( int newIndex )
	{
		// Negative or out-of-range indices change nothing; for example, with 3 icons, SetIndex(3)
		// leaves the highlight where it is.
		if( newIndex > -1 )
		{
			if( this.useSprites && newIndex < this.shortcutIcons.Count )
			{
				tk2dSprite s = this.shortcutIcons[this.currentIndex];
				this.SetSpriteAlpha( s, 0.5f );
	
				this.currentIndex = newIndex;
	
				s = this.shortcutIcons[this.currentIndex];
				this.SetSpriteAlpha( s, 1f );
			}

			if( !this.useSprites && newIndex < this.shortcutTransforms.Count )
			{
				this.shortcutTransforms[this.currentIndex].gameObject.SetActive( false );
	
				this.currentIndex = newIndex;
	
				this.shortcutTransforms[this.currentIndex].gameObject.SetActive( true );
			}
		}
	}
}
