/*
 * Keeps a layout cursor for placing fixed-size elements one after another from a start point,
 * behind a shared instance created on first use. setStartPostion resets the cursor, and
 * setPosition moves it by the previous or new element size depending on direction and stores the
 * resulting rectangle.
 */
using UnityEngine;
using GalvaTor;

namespace GalvaTor
{
	public class GraphicManager
	{
		private float	m_fStartX	= 0.0f;
		private float	m_fX		= 0.0f;
		private float	m_fY		= 0.0f;
		private float	m_fWidth	= 0.0f;
		private float	m_fHeight	= 0.0f;
		
		private Rect	m_rRect		= new Rect();

		private static GraphicManager m_Instance;

		//--------------------------------[ property ]--------------------------------
		public static GraphicManager instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new GraphicManager();
				}
				
				return m_Instance;
			}
		}

		//--------------------------------[ constructor ]--------------------------------
		public GraphicManager()
		{
			// Every construction replaces the shared instance, so the most recently created object
			// is the one instance returns.
			GraphicManager.m_Instance = this;
		}

		//--------------------------------[ method ]--------------------------------
		public void	setStartPostion(float x, float y)
		{
			this.m_fX = this.m_fStartX = x;
			this.m_fY = y;
			this.m_fWidth	= 0;
			this.m_fHeight = 0;
		}

		public void	DrawImage(float width, float height, Texture tex, DRAWDIR drawdir)
		{
		}

		public void	DrawLable(float width, float height, string lable, DRAWDIR drawdir)
		{
		}

		public int DrawIntfield(float width, float height, int value, DRAWDIR drawdir)
		{
			return 0;
		}
		
		public int DrawIntfield(float width, float height, string lable, int value, DRAWDIR drawdir)
		{
			return 0;
		}
		
		public bool	DrawToggle(float width, float height, string lable, bool value, DRAWDIR drawdir)
		{
			return false;
		}

		public int DrawPopup(float width, float height, string lable, int value, string[] content, DRAWDIR drawdir)
		{
			return 0;
		}

		public bool DrawButton(float width, float height, string lable, DRAWDIR drawdir)
		{
			return false;
		}

		/// <summary>
		/// RIGHT and BOTTOM step by the previous element's size, while LEFT and TOP step by the new
		/// one; TOP and BOTTOM also return x to the start column. Example: start (10,20), RIGHT
		/// with width 30 stays at x=10 because the stored width is 0, then RIGHT with width 40
		/// moves to x=40.
		/// </summary>
		private void setPosition(float width, float height, DRAWDIR drawdir)
		{
			switch(drawdir)
			{
			case DRAWDIR.LEFT:		this.m_fX -= width;		break;
			case DRAWDIR.RIGHT:		this.m_fX += this.m_fWidth;		break;
			case DRAWDIR.TOP:		this.m_fX = this.m_fStartX; this.m_fY -= height; break;
			case DRAWDIR.BOTTOM:	this.m_fX = this.m_fStartX; this.m_fY += this.m_fHeight; break;
			}

			this.m_fWidth	= width;
			this.m_fHeight	= height;

			this.m_rRect.Set(this.m_fX, this.m_fY, this.m_fWidth, this.m_fHeight);
		}
	}
}
