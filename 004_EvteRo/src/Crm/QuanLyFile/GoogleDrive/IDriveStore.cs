/*
 * An interface over a store of DriveItem entries keyed by string id: look up an item, find or
 * create a folder under a parent, list children, upload new or replacement content from a local
 * path, download, and trash.
 */
using System.Collections.Generic;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    public interface IDriveStore
    {
        DriveItem GetItem(string id);
        DriveItem FindFolder(string name, string parentId);
        DriveItem CreateFolder(string name, string parentId);
        List<DriveItem> ListChildren(string folderId);
        DriveItem UploadNew(string localPath, string name, string parentId);
        DriveItem UploadUpdate(string fileId, string localPath);
        void Download(string fileId, string localPath);
        void Trash(string id);
    }
}
