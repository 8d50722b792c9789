/*
 * Plain holder of a path, a name and a directory flag; nothing checks them against each other.
 */
using System;

namespace it.swing.indico.client.Model
{
    public class FileInfo
    {
        public string FullPath { get; set; }
        public string Name { get; set; }
        public Boolean IsDirectory { get; set; }
    }
}
