/*
 * Pairs a display name with a file extension for the export type list.
 */
namespace MetroGraphicsPackage
{
    public class FileType
    {
        public string TypeName
        {
            get;
            set;
        }

        public string Extension
        {
            get;
            set;
        }
    }
}
