// Stand-in for the disk management library (disks, partitions, volumes, mounting): answers from
// the machine description file. Mounting links the volume's content folder at the mount path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using utilities;

namespace diskmgmt
{
    public enum DiskType
    {
        Unspecified = 0,
        HDD = 3,
        SSD = 4
    }

    public enum PartitionClass
    {
        Basic,
        Recovery
    }

    public class Disk
    {
        public uint Number { get; set; }

        public DiskType Type { get; set; }

        public ulong Size { get; set; }
    }

    public class Partition
    {
        public string DriveLetter { get; set; }

        public ulong Size { get; set; }

        public ulong Freespace { get; set; }

        public PartitionClass PartitionClass { get; set; }
    }

    public static class DiskUtils
    {
        public static List<Disk> GetAllDisks()
        {
            return Machine.Items("Disks", "Disk").Select(d => new Disk
            {
                Number = (uint)d.Attribute("Number"),
                Type = (DiskType)Enum.Parse(typeof(DiskType), (string)d.Attribute("Type")),
                Size = (ulong)d.Attribute("Size")
            }).ToList();
        }

        /// <summary>
        /// The number of the disk that holds the drive letter's partition, or -1.
        /// </summary>
        public static int GetDiskNumberByDriverLetter(char letter)
        {
            var partition = Machine.Items("Partitions", "Partition").FirstOrDefault(p => string.Equals((string)p.Attribute("DriveLetter"), letter.ToString(), StringComparison.OrdinalIgnoreCase));
            return partition == null ? -1 : (int)partition.Attribute("Disk");
        }
    }

    public static class PartitionUtils
    {
        public static List<Partition> GetAllPartitions()
        {
            return Machine.Items("Partitions", "Partition").Select(p => new Partition
            {
                DriveLetter = (string)p.Attribute("DriveLetter") ?? string.Empty,
                Size = (ulong)p.Attribute("Size"),
                Freespace = (ulong)p.Attribute("Freespace"),
                PartitionClass = (PartitionClass)Enum.Parse(typeof(PartitionClass), (string)p.Attribute("Class"))
            }).ToList();
        }
    }

    public static class PartitionHelper
    {
        public enum CompID
        {
            TORRITIX_SUPPORT,
            WINRE
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string linkPath);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlink(string path);

        /// <summary>
        /// Makes the partition's content folder appear at path; false when the machine lacks it.
        /// </summary>
        public static bool TryMountPartition(CompID id, string path)
        {
            string content = Machine.PathOf(Machine.Volume(Label(id)), "Content");
            if (content == null || !Directory.Exists(content))
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            unlink(path);
            return symlink(content, path) == 0;
        }

        /// <summary>
        /// Removes the mount at path; the partition's content stays.
        /// </summary>
        public static bool TryUnmountPartition(CompID id, string path)
        {
            return unlink(path) == 0;
        }

        public static bool TryMountWREPartion(string path)
        {
            return TryMountPartition(CompID.WINRE, path);
        }

        public static bool IsSOSBootWimAvaialable()
        {
            return Machine.Flag("Sos", "BootWimAvailable");
        }

        /// <summary>
        /// A management object for the volume with that label, or null when there is none.
        /// </summary>
        public static ManagementObject find_by_label(string label)
        {
            return Machine.Volume(label) == null ? null : new ManagementObject();
        }

        private static string Label(CompID id)
        {
            return id == CompID.WINRE ? "WINRETOOLS" : "DELLSUPPORT";
        }
    }

    public static class SymlnkBroker
    {
        /// <summary>
        /// The path the labelled volume is reached at, or empty when it has none.
        /// </summary>
        public static string GetDriveCaptionByLabel(string label)
        {
            return Machine.PathOf(Machine.Volume(label), "DrivePath") ?? string.Empty;
        }
    }
}
