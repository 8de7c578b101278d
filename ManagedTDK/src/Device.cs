/*
 * Holds a native block device and partition pointer plus managed bookkeeping for sub-devices,
 * multi-partition membership and RAID members. Most properties are plain field accessors;
 * PartitionSizeGB derives a value, and isConnected reads through the native pointer. isConnected
 * then uses GC.KeepAlive so the finalizer cannot release the native reference while that call
 * runs. Explicit Dispose releases once behind isDisposed, while the finalizer calls
 * dispose_cxx_reference directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Interfaces;

namespace ManagedTDK
{
    public partial class Device : IDevice, IDisposable
    {
        #region Destructor

        bool isDisposed;

        ~Device()
        {
            Dispose(false);
        }
        #endregion
        

        Semaphore block;

        int subDeviceCount;
        bool subDeviceSub;

        bool isPartOfMultiPartition;
        bool hasChildPartitions;

        unsafe NativeStd.NativeBlockDevice* device;
        unsafe Toolkit.core.Partition* partition;

        List<IDevice> members;

        bool forceRAIDMember;

        void ReleaseResources()
        {
            if (!isDisposed)
            {
                this.dispose_cxx_reference();
                isDisposed = true;
            }
        }

        /// <summary>
        /// disposing is true from Dispose() and false from the finalizer, where other managed
        /// objects may already have been finalized.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
            }
            else
            {
                this.dispose_cxx_reference();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after Dispose(true) keeps the finalizer from calling
            // dispose_cxx_reference a second time.
            GC.SuppressFinalize(this);
        }

        public virtual bool CanID
        {
            get
            {
                return true;
            }
        }

        public virtual double PartitionSizeGB
        {
            get
            {
                // Divides by 1024^3 = 1073741824, so a PartitionSize of 2147483648 gives 2.0 and
                // 1610612736 gives 1.5.
                return this.PartitionSize / Math.Pow(1024, 3);
            }
        }

        public virtual int SubDeviceCount
        {
            get
            {
                return subDeviceCount;
            }

            set
            {
                subDeviceCount = value;
            }
        }

        public virtual bool SubDeviceSub
        {
            get
            {
                return subDeviceSub;
            }

            set
            {
                subDeviceSub = value;
            }
        }

        public virtual bool IsPartOfMultiPartition
        {
            get
            {
                return isPartOfMultiPartition;
            }

            set
            {
                isPartOfMultiPartition = value;
            }
        }

        public virtual bool HasChildPartitions
        {
            get
            {
                return hasChildPartitions;
            }

            set
            {
                hasChildPartitions = value;
            }
        }

        public unsafe NativeStd.NativeBlockDevice* getDevice()
        {
            return device;
        }

        public Semaphore getSemaphore()
        {
            return block;
        }

        public virtual unsafe bool isConnected()
        {
            // Stays false when no native device is attached, so a wrapper without a pointer
            // reports disconnected instead of dereferencing null.
            bool connected = false;

            if (device != null)
            {
                // Passes the first 64-bit value stored at the native device address, not the
                // pointer itself, to the toolkit's connected check.
                connected = Toolkit.core.Device.connected(*(long*)device);
            }
            GC.KeepAlive(this);
            return connected;
        }

        public virtual List<IDevice> Members
        {
            get
            {
                return members;
            }

            set
            {
                members = value;
            }
        }

        public void addMember(IDevice member)
        {
            // Throws NullReferenceException while members is null; because the Members setter can
            // replace the list, additions go to whichever list was last assigned.
            members.Add(member);
        }

        public virtual void setForceRAIDMember(bool force)
        {
            forceRAIDMember = force;
        }
    }
}
