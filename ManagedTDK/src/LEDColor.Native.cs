namespace ManagedTDK
{
    public partial class LEDColor
    {
        string color;

        /// <summary>
        /// Color starts as the drive's colour: empty for a drive without an LED.
        /// </summary>
        public unsafe LEDColor(Device device)
        {
            this.device = device;
            led = TDKInterop.alloc<Toolkit.features.nvme_features.LEDActivity>();
            Toolkit.features.nvme_features.LEDActivity.init(led, device.getDevice());
            color = Toolkit.features.nvme_features.LEDActivity.get_color(led);
        }

        public override unsafe bool CanEnable
        {
            get
            {
                return led != null && Toolkit.features.nvme_features.LEDActivity.supported(led);
            }
        }

        /// <summary>
        /// One of Off, Blue, Green, Red, White.
        /// </summary>
        public override string Color
        {
            get
            {
                return color;
            }

            set
            {
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Sends Color to the drive, on the calling thread; an unknown colour fails with
        /// InvalidArgs and Color returns to the drive's colour.
        /// </summary>
        public override unsafe void execute()
        {
            Fail = false;
            Pass = false;
            IsCanceled = false;
            IsComplete = false;
            IsRunning = true;
            string wanted = color;
            Status = TDKInterop.run(device, status => Toolkit.features.nvme_features.LEDActivity.set_color(led, wanted, status));
            Pass = TDKInterop.same(Status, TDKStatusCodes.NoErrors);
            Fail = !Pass;
            if (!Pass)
                Color = Toolkit.features.nvme_features.LEDActivity.get_color(led);
            IsComplete = true;
            IsRunning = false;
        }

        unsafe void dispose_cxx_reference()
        {
            if (led != null)
            {
                Toolkit.features.nvme_features.LEDActivity.destroy(led);
                TDKInterop.free(led);
                led = null;
            }
        }
    }
}
