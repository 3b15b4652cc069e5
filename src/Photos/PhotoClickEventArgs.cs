/*
 * Event data for a photo click that pairs the clicked photo's details with the mouse event that
 * caused it, all set once by the constructor.
 */
#region

using System;
using System.Windows.Forms;
using Dranefen.FlickrServices;

#endregion

namespace Photos {
   #region Classes

   internal sealed class PhotoClickEventArgs: EventArgs {
      private string _photoId;
      private FullPhotoDetails _photoDetails;
      private MouseEventArgs _mouseArgs;

      public PhotoClickEventArgs(FullPhotoDetails photoDetails, MouseEventArgs mouseArgs) {
         _photoDetails = photoDetails;
         // The photo details must not be null here. The ID is read once, so PhotoId returns this
         // stored value rather than reading PhotoDetails.ID again.
         _photoId = photoDetails.ID;

         _mouseArgs = mouseArgs;
      }

      public string PhotoId {
         get {return _photoId;}
      }

      public FullPhotoDetails PhotoDetails {
         get {return _photoDetails;}
      }

      public MouseEventArgs MouseArgs {
         get {return _mouseArgs;}
      }
   }
   #endregion
}
