using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ease.Controls
{
	/// <summary>
	/// EPBevelNone draws no lines for that bevel.
	/// </summary>
	public enum EPBevelType
	{
		EPBevelNone = 0,
		EPBevelInset = 1,
		EPBevelRaised = 2
	}

	/// <summary>
	/// Panel drawn with an outer and inner 3D bevel.
	/// </summary>
	public class Ease3DPanel : System.Windows.Forms.UserControl
	{
		#region "Constants"

		private const int _def_BorderWidth = 5;

		private const int _def_BevelOuter = (int)EPBevelType.EPBevelRaised ;

		private const int _def_BevelInner = (int)EPBevelType.EPBevelNone ;

		#endregion

		#region "Variables"
		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Border width definition routine.
		/// </summary>
		private int _BorderWidth = 0;

		/// <summary>
		/// Outer bevel definition routine, float up or sunk in.
		/// </summary>
		private EPBevelType _BevelOuter;

		/// <summary>
		/// Inner bevel definition routine, float up or sunk in.
		/// </summary>
		private EPBevelType _BevelInner;

		protected string _sUserName;
		#endregion

		#region "Standard"

		/// <summary>
		/// Defaults are a 5 pixel border, a raised outer bevel and no inner bevel.
		/// </summary>
		public Ease3DPanel()
		{
			InitializeComponent();
			
			_BorderWidth = _def_BorderWidth;
			_BevelOuter  = EPBevelType.EPBevelRaised;
			_BevelInner  = EPBevelType.EPBevelNone;

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if( components != null )
					components.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.Name = "Ease3DPanel";
			this.Size = new System.Drawing.Size(320, 200);
			this.Resize +=new EventHandler(Ease3DPanel_Resize);
			this.Paint +=new PaintEventHandler(Ease3DPanel_Paint);
		}
		#endregion

		#region "Events & Function Calls"

		/// <summary>
		/// Repaint the panel
		/// </summary>
		private void Ease3DPanel_Paint(object sender, PaintEventArgs e)
		{
			DrawPanel();
		}

		/// <summary>
		/// Main Routine prefrom drawing of panel.
		/// </summary>
		private void DrawPanel()
		{
			//first draw outer bevel
			switch (_BevelOuter)
			{
				case EPBevelType.EPBevelInset:
					// The -1 puts the right and bottom lines on the last pixel column and row. On
					// a 320x200 panel they fall at x=319 and y=199.
					DrawInset(0, 0, this.Width-1, this.Height-1);
					break;
				case EPBevelType.EPBevelRaised:
					DrawRaised(0, 0, this.Width-1, this.Height-1);
					break;
			}

			//then draw inner bevel
			switch (_BevelInner)
			{
				case EPBevelType.EPBevelInset:
					// The inner bevel is inset by BorderWidth on every side. With the default of 5
					// on 320x200, it spans (5,5) to (314,194).
					DrawInset(this.BorderWidth, this.BorderWidth, this.Width - this.BorderWidth -1, this.Height - this.BorderWidth -1);
					break;
				case EPBevelType.EPBevelRaised:
					DrawRaised(this.BorderWidth, this.BorderWidth, this.Width - this.BorderWidth -1, this.Height - this.BorderWidth -1);
					break;
			}
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// Gets or sets the panel border width
		/// </summary>
		public int BorderWidth
		{
			get{return _BorderWidth;}
			set
			{
				_BorderWidth = value;
				// Refresh forces an immediate repaint, which also runs DrawPanel through the Paint
				// handler.
				this.Refresh();
				DrawPanel();
			}
		}

		/// <summary>
		/// Gets or sets the outer bevel of the border
		/// </summary>
		public EPBevelType BevelOuter
		{
			get{return _BevelOuter;}
			set
			{
				_BevelOuter = value;
				DrawPanel();
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the inner bevel of the border
		/// </summary>
		public EPBevelType BevelInner
		{
			get{return _BevelInner;}
			set
			{
				_BevelInner = value;
				DrawPanel();
				this.Refresh();
			}
		}
		#endregion

		#region "Private Methods"

		/// <summary>
		/// Draws a sunken bevel inside the given rectangle.
		/// </summary>
		private void DrawInset(int x1, int y1, int x2, int y2)
		{
			// Lines go to a new Graphics for the control, not to the PaintEventArgs graphics, so
			// they can be drawn outside a paint pass. Dark top and left with light bottom and
			// right reads as sunken.
			using (Graphics g = this.CreateGraphics())
			{
				g.DrawLine(SystemPens.ControlDark, x1, y1 ,x2 ,y1); //Horizontal top line
				g.DrawLine(SystemPens.ControlDark, x1, y1, x1, y2); //Vertical left line
				g.DrawLine(SystemPens.ControlLightLight, x1,y2,x2,y2); //Horizontal bottom line
				g.DrawLine(SystemPens.ControlLightLight, x2,y1,x2,y2); //Vertical right line
			}
		}

		/// <summary>
		/// Draws a raised bevel inside the given rectangle.
		/// </summary>
		private void DrawRaised(int x1, int y1, int x2, int y2)
		{
			// Light top and left with dark bottom and right reads as raised.
			using (Graphics g = this.CreateGraphics())
			{
				g.DrawLine(SystemPens.ControlLightLight, x1, y1 ,x2 ,y1); //Horizontal top line
				g.DrawLine(SystemPens.ControlLightLight, x1, y1, x1, y2); //Vertical left line
				g.DrawLine(SystemPens.ControlDark, x1,y2,x2,y2); //Horizontal bottom line
				g.DrawLine(SystemPens.ControlDark, x2,y1,x2,y2); //Vertical right line
			}
		}
		#endregion

		private void Ease3DPanel_Resize(object sender, EventArgs e)
		{
			// Every bevel coordinate depends on the current Width and Height, so the whole panel
			// is redrawn at the new size.
			this.Refresh();
		}
	}
}
