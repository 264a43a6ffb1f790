/*
 * Progress callback receiving a numeric progress value and whether the download has completed.
 */
namespace Galdaria.Common.Portable.InAppStore
{
    public delegate void DownloadProgressCallBack(int value, bool isCompleted);
}
