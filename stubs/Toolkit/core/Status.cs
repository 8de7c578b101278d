// Stands in for the native drive toolkit: its status object, a (category, code) pair that every
// toolkit call writes its result into.
using System;

namespace Toolkit.core
{
    public unsafe struct Status
    {
        public int category;
        public int code;

        /// <summary>
        /// The default status: NoErrors.
        /// </summary>
        public static Status* init(Status* self)
        {
            return init(self, StatusCategory.TDK, (int)TDKCode.NoErrors);
        }

        public static Status* init(Status* self, StatusCategory category, int code)
        {
            self->category = (int)category;
            self->code = code;
            return self;
        }

        /// <summary>
        /// A null source gives the default status.
        /// </summary>
        public static Status* copy(Status* self, Status* source)
        {
            return source == null ? init(self) : init(self, (StatusCategory)source->category, source->code);
        }

        public static void destroy(Status* self)
        {
        }

        public static int Category(Status* self)
        {
            return self == null ? 0 : self->category;
        }

        public static int Code(Status* self)
        {
            return self == null ? 0 : self->code;
        }

        /// <summary>
        /// The category and the code's name, e.g. "Feature: Canceled".
        /// </summary>
        public static string message(Status* self)
        {
            var category = (StatusCategory)Category(self);
            var codes = category switch
            {
                StatusCategory.TDK => typeof(TDKCode),
                StatusCategory.Feature => typeof(FeatureCode),
                StatusCategory.Driver => typeof(DriverCode),
                StatusCategory.SSD => typeof(SSDCode),
                StatusCategory.OS => typeof(OSCode),
                _ => null
            };
            var name = codes == null ? null : Enum.GetName(codes, Code(self));
            return name == null ? $"Unknown status {Category(self)}:{Code(self)}" : $"{category}: {name}";
        }

        internal static void set(Status* self, FeatureCode code)
        {
            init(self, StatusCategory.Feature, (int)code);
        }

        internal static void set(Status* self, TDKCode code)
        {
            init(self, StatusCategory.TDK, (int)code);
        }
    }
}
