/*
 * Two types for device register data. RegisterDependent<T> is a register that watches one or more
 * objects and repeats its last decode or encode whenever any of them raises PropertyChanged.
 * DeviceEventsStoredAndCurrent turns a three-byte block into lists of event values and back. The
 * block holds a 16-bit stored mask followed by an 8-bit current mask, and each mask is expanded
 * into values of T that a caller-supplied map turns into Types. The derived AllList is rebuilt
 * only by Decode and Encode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Apt.Utils.Conversion;
using AT.Models.Events;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Models
    {
    /// <summary>
    /// A register whose value depends on other objects, so it must be recomputed when any of those
    /// objects changes.
    /// </summary>
    public abstract class RegisterDependent<T> : Registers.Register<T>
        {
        protected System.ComponentModel.INotifyPropertyChanged[] Notifiers { get; private set; }


        /// <summary>
        /// At least one notifier is required, and a null or empty array throws ArgumentException.
        /// Each notifier is subscribed here and stays subscribed until OnDisposing.
        /// </summary>
        protected RegisterDependent(params System.ComponentModel.INotifyPropertyChanged[] notifiers)
            {
            if (notifiers == null || notifiers.Length == 0)
                {
                throw new ArgumentException("notifyPropertyChanged cant' be null or empty");
                }

            Notifiers = notifiers;

            // Until the first Decode or Encode, the status is None, so notifications arriving in
            // that window are ignored.
            _status = RegisterStatus.None;
            for (int i = 0; i < Notifiers.Length; i++)
                {
                Notifiers[i].PropertyChanged += notifier_PropertyChanged;
                }
            }

        protected void AddNotifier(System.ComponentModel.INotifyPropertyChanged notifier)
            {
            if (notifier == null)
                {
                throw new ArgumentNullException("notifier");
                }

            // After disposal Notifiers is null, so adding a notifier then starts a new one-element
            // array.
            Notifiers = Notifiers == null ?
                new[] { notifier } :
                Notifiers.Merge(new[] { notifier });
            notifier.PropertyChanged += notifier_PropertyChanged;
            }


        enum RegisterStatus : byte
            {
            None,
            Decoded,
            Encoded
            }

        /// <summary>
        /// Records which operation ran last, so a notification replays that same direction.
        /// </summary>
        RegisterStatus _status;


        public override bool Decode(byte[] data)
            {
            var result = base.Decode(data);
            // The status is set whatever base.Decode returned, so a failed decode is still
            // replayed on later notifications.
            _status = RegisterStatus.Decoded;

            return result;
            }

        /// <summary>
        /// Runs for every notifier's PropertyChanged and replays the last operation with the
        /// register's current Data or Value.
        /// </summary>
        void notifier_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
            switch (_status)
                {
                case RegisterStatus.Decoded:
                    {
                    OnPropertyChangedDecode(Data, sender, e);
                    break;
                    }
                case RegisterStatus.Encoded:
                    {
                    OnPropertyChangedEncode(Value, sender, e);
                    break;
                    }
                }
            }

        public override bool Encode(T value)
            {
            var result = base.Encode(value);
            _status = RegisterStatus.Encoded;

            return result;
            }

        /// <summary>
        /// The default re-decode calls base.Decode rather than this override, so the status stays
        /// as it is. Overrides can use the sender and the event arguments to decide what to
        /// recompute.
        /// </summary>
        protected virtual void OnPropertyChangedDecode(byte[] data, object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
            base.Decode(data);
            }

        protected virtual void OnPropertyChangedEncode(T value, object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
            base.Encode(value);
            }

        /// <summary>
        /// Unsubscribes each notifier and then drops the array, so disposed registers no longer
        /// react to changes.
        /// </summary>
        protected override void OnDisposing()
            {
            base.OnDisposing();
            for (int i = 0; i < Notifiers.Length; i++)
                {
                Notifiers[i].PropertyChanged -= notifier_PropertyChanged;
                }
            Notifiers = null;
            }
        }


    public class DeviceEventsStoredAndCurrent
        {
        public DeviceEventsStoredAndCurrent()
            {
            // All three lists start out empty, so the query methods return false before any
            // Decode.
            CurrentList = new List<Types>();
            StoredList = new List<Types>();
            AllList = new List<Types>();
            }

        /// <summary>
        /// CURRENT
        /// </summary>
        public byte Current { get; internal set; }
        /// <summary>
        /// STORED
        /// </summary>
        public ushort Stored { get; internal set; }


        /// <summary>
        /// current
        /// </summary>
        public IList<Types> CurrentList;
        /// <summary>
        /// stored
        /// </summary>
        public IList<Types> StoredList;


        /// <summary>
        /// This is the union of stored and current events. It is refreshed only by Decode and
        /// Encode, so edits made directly to StoredList or CurrentList don't show here until the
        /// next Encode.
        /// </summary>
        public IList<Types> AllList { get; private set; }


        internal void Decode<T>(byte[] encodedData, Func<T, Types> map)
            where T : struct
            {
            if (map == null)
                {
                throw new ArgumentNullException("map");
                }

            // Needs at least three bytes: the first two hold the stored mask and the third holds
            // the current mask.
            Stored = BitConverterExtension.ToUInt16(encodedData, 0, true);
            Current = encodedData[2];

            // GetValues expands each mask into the values of T that it contains, and map turns
            // them into Types.
            StoredList = EnumExtensionT<T>.GetValues(Stored).Select(map).ToList();
            CurrentList = EnumExtensionT<T>.GetValues(Current).Select(map).ToList();

            // The byte widens to ushort before the OR, so only the low eight bits can add events.
            // For example, stored 0x0005 with current 0x02 gives 0x0007.
            var all = (ushort) (Stored | Current);

            AllList = EnumExtensionT<T>.GetValues(all).Select(map).ToList();
            }

        internal byte[] Encode<T>(Func<Types, T> map)
            where T : struct
            {
            if (map == null)
                {
                throw new ArgumentNullException("map");
                }

            // Encode reads the public StoredList and CurrentList, so callers fill them before
            // calling it. The masks are recomputed from these lists, overwriting Stored and
            // Current.
            var stored = StoredList.Select(map).ToList();
            var current = CurrentList.Select(map).ToList();

            Stored = EnumExtensionT<T>.ToUInt16(stored);
            Current = EnumExtensionT<T>.ToByte(current);

            // The output has the same three-byte layout that Decode reads.
            var encodedData = new byte[3];
            BitConverterExtension.GetBytes(Stored, true, encodedData, 0);
            encodedData[2] = Current;

            // A HashSet keeps an event that is in both lists only once. It doesn't keep list
            // order, so the order of AllList after Encode is not fixed.
            var all = new HashSet<Types>(StoredList);
            foreach (var evnt in CurrentList)
                {
                all.Add(evnt);
                }

            AllList = all.ToList();


            return encodedData;
            }

        public bool IsStoredEventSet(Types @event)
            {
            return StoredList.Contains(@event);
            }

        public bool IsCurrentEventSet(Types @event)
            {
            return CurrentList.Contains(@event);
            }
        /// <summary>
        /// Checks AllList, so the answer reflects the last Decode or Encode, not later list edits.
        /// </summary>
        public bool IsStoredOrCurrentEventSet(Types @event)
            {
            return AllList.Contains(@event);
            }
        }
    }
