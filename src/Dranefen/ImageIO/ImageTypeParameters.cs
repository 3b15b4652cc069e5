using Dranefen.PluginsInterface;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Dranefen.ImageIO
{
	/// <summary>
	/// Summary description for ImageTypeParameters.
	/// </summary>
	[ToolboxItem(false)]
	public class ImageTypeParameters : SynchronizedSettingsControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Parameterless constructor for the designer; the codec overload chains here so the
		/// designer components exist before the codec is stored.
		/// </summary>
		public ImageTypeParameters() 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            AutoScaleMode = AutoScaleMode.Font;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="codec"></param>
		public ImageTypeParameters( ImageCodecInfo codec ) : this()
		{
			// Without this overload the codec stays null and Codec returns null.
			this.codec = codec;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private ImageCodecInfo codec;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Should codec parameters be editable or not
		/// </summary>
		public virtual bool HasSettings
		{
			// The base panel exposes no editable settings; derived panels that return true should
			// also override Parameters.
			get { return false; }
		}

		/// <summary>
		/// Get codec parameters
		/// </summary>
		public virtual	EncoderParameters Parameters
		{
			// Null means no encoder parameters are supplied for this format.
			get { return null; }
		}

		/// <summary>
		/// Get image codec bound to this parameters
		/// </summary>
		public virtual ImageCodecInfo Codec
		{
			get { return codec; }
		}
	}
}
