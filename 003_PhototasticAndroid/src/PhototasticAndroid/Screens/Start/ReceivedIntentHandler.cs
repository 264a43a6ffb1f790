/*
 * Turns an incoming view, edit, send or multiple-send intent into local image file paths and sends
 * the user to the next screen. HandleIntent stores the activity and its intent in fields. It
 * collects paths through the per-action helpers, which all resolve content URIs through
 * GetFilePathForUri and the activity's ContentResolver, and then branches on how many paths came
 * back. One path goes straight to collage creation, with a one-photo template set and the file
 * already in the shared ImageStore. Several paths are placed in
 * SelectTemplateForPhotosActivity.FilePaths before that screen is started.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net;
using Phototastic.Common.CollageStore.Templates;
using Phototastic.Common.Environment;
using Phototastic.Common.Imaging;
using PhototasticAndroid.Environment;
using Galdaria.Common.Portable.Helpers;
using PhototasticAndroid.Extensions;
using PhototasticAndroid.Screens.CollageCreation;


namespace PhototasticAndroid.Screens.Start
{
    public class ReceivedIntentHandler
    {
        /// <summary>
        /// Set at the start of HandleIntent; the path helpers read these fields, so they only hold
        /// values after HandleIntent has assigned them.
        /// </summary>
        private Activity _activity;
        private Intent _intent;

        private static ImageStore ImageStore => AppEnvironment.Current.ImageStore;

        /// <summary>
        /// Nothing awaits this async void method; a failure in the awaited helpers ends in the
        /// catch below, which logs it and shows a short toast instead of propagating it.
        /// </summary>
        public async void HandleIntent(Activity activity)
        {
            try
            {
                _activity = activity;
                _intent = activity.Intent;

                if (_intent != null)
                {
                    var filePaths = new List<string>();

                    // Any other action leaves the list empty, so nothing is opened.
                    switch (_intent.Action)
                    {
                        case Intent.ActionView:
                        case Intent.ActionEdit:
                            filePaths.Add(GetFilePathForViewOrEditIntent());
                            break;
                        case Intent.ActionSend:
                            filePaths.Add(GetFilePathForSendIntent());
                            break;
                        case Intent.ActionSendMultiple:
                            filePaths.AddRange(GetFilePathForMultipleSendIntent());
                            break;
                    }

                    var numPhotos = filePaths.Count;

                    if (numPhotos > 0)
                    {
                        if (numPhotos == 1)
                        {
                            // The one-photo template is set first, then the files are added to the
                            // ImageStore, and only then is collage creation started, so that
                            // screen begins with both in place.
                            await SetCollageTemplateHelper.SetTemplateForNumberOfPhotos(numPhotos);
                            
                            var files = await ImageAquiringResultHandler.GetFilesForPaths(filePaths);
                            
                            foreach (var file in files)
                                ImageStore.Add(file);

                            var intent = new Intent(_activity, typeof(CollageCreationActivity));
                            _activity?.StartActivity(intent);
                        }
                        else
                        {
                            var intent = new Intent(_activity, typeof(SelectTemplateForPhotosActivity));

                            // The paths are passed through a static property, not intent extras;
                            // it is assigned before StartActivity because the target's OnCreate
                            // reads it straight away.
                            SelectTemplateForPhotosActivity.FilePaths = filePaths;
                            _activity?.StartActivity(intent);
                        }
                    }
                }
            }
            catch(System.Exception ex )
            {
                Dbg.BreakAndLog(ex, nameof(HandleIntent));
                Android.Widget.Toast.MakeText(Application.Context, _activity.Resources.GetLocalizedString(Resource.String.coud_not_open_file_error), Android.Widget.ToastLength.Short).Show();
            }
        }

        public bool IsIntentHandleable(Intent intent)
        {
            if(intent != null)
            {
                switch (intent.Action)
                {
                    case Intent.ActionView:
                    case Intent.ActionEdit:
                    case Intent.ActionSend:
                    case Intent.ActionSendMultiple:
                        return true;
                }
            }

            return false;
        }

        private string GetFilePathForViewOrEditIntent()
        {
            return GetFilePathForUri(_intent?.Data);
        }

        private string GetFilePathForSendIntent()
        {
            // A single send carries its URI as a parcelable in the stream extra; anything that is
            // not a Uri becomes null here and resolves to a null path.
            var imageUri = _intent?.Extras?.GetParcelable(Intent.ExtraStream) as Android.Net.Uri;
            return GetFilePathForUri(imageUri);
        }

        private List<string> GetFilePathForMultipleSendIntent()
        {
            var imageUriList = _intent?.GetParcelableArrayListExtra(Intent.ExtraStream);

            var files = new List<string>();

            // Entries that are not Uri objects are skipped, and a URI whose lookup throws is
            // logged and skipped, so one bad entry does not lose the rest; the result can be
            // shorter than the extra's list.
            if (imageUriList != null && imageUriList.Count > 0)
            {
                foreach (var ui in imageUriList)
                {
                    if (ui is Uri imageUri)
                    {
                        try
                        {
                            files.Add(GetFilePathForUri(imageUri));
                        }
                        catch (System.Exception e)
                        {
                            AppEnvironment.Current.Analytics.LogHandledException(e, nameof(GetFilePathForMultipleSendIntent));
                        }
                    }
                }
            }

            return files;
        }
        
        /// <summary>
        /// Queries only the MediaStore data column for the URI and reads it from the first row; a
        /// null URI or a result with no rows gives null, and the cursor is closed before returning.
        /// </summary>
        private string GetFilePathForUri(Android.Net.Uri imageUri)
        {
            if (imageUri is null)
                return null;
            
            string filePath = null;
            
            var filePathColumn = new[] { Android.Provider.MediaStore.Images.ImageColumns.Data };
            var cursor = _activity.ContentResolver.Query(imageUri, filePathColumn, null, null, null);
                    
            if(cursor.MoveToFirst() && cursor.Count > 0) 
            {
                var columnIndex = cursor.GetColumnIndex(Android.Provider.MediaStore.Images.ImageColumns.Data);
                filePath = cursor.GetString(columnIndex);
            }
                    
            cursor.Close();

            return filePath;
        }
    }
}
