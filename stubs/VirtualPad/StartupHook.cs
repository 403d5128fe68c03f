// Stand-in for Xbox 360 controllers, for machines that have none. It is not part of the game:
// .NET loads it into the game process through DOTNET_STARTUP_HOOKS. Once the game's SDL has its
// game-controller part running, it attaches virtual game controllers to that SDL and plays a
// script of button and stick changes on them, which MonoGame then reads as ordinary pads.
//
// The script is the file named by VIRTUALPAD_SCRIPT, one event a line:
//     <seconds after the pads attach> <pad 1-4> <control> <value>
// a button's value is 1 (down) or 0 (up); an axis or trigger's is -1 to 1 (up on a stick is -1,
// as SDL counts Y downward). '#' starts a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

internal class StartupHook
{
    // SDL's order of game-controller buttons and axes.
    static readonly string[] Buttons = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick",
                                         "LeftShoulder", "RightShoulder", "DPadUp", "DPadDown", "DPadLeft", "DPadRight" };
    static readonly string[] Axes = { "LeftX", "LeftY", "RightX", "RightY", "LeftTrigger", "RightTrigger" };

    const uint SDL_INIT_GAMECONTROLLER = 0x2000;
    const int SDL_JOYSTICK_TYPE_GAMECONTROLLER = 1;

    delegate uint WasInit(uint flags);
    delegate int AttachVirtual(int type, int naxes, int nbuttons, int nhats);
    delegate IntPtr JoystickOpen(int deviceIndex);
    delegate int SetVirtualButton(IntPtr joystick, int button, byte value);
    delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);

    struct PadEvent
    {
        public double Time;
        public int Pad;
        public string Control;
        public double Value;
    }

    public static void Initialize()
    {
        string script = Environment.GetEnvironmentVariable("VIRTUALPAD_SCRIPT");
        if (string.IsNullOrEmpty(script))
            return;

        List<PadEvent> events = Parse(File.ReadAllLines(script));
        Thread player = new Thread(() => Play(events));
        player.IsBackground = true;
        player.Start();
    }

    static List<PadEvent> Parse(string[] lines)
    {
        List<PadEvent> events = new List<PadEvent>();
        foreach (string raw in lines)
        {
            string line = raw;
            int comment = line.IndexOf('#');
            if (comment >= 0)
                line = line.Substring(0, comment);
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            if (parts.Length != 4)
                throw new FormatException("VirtualPad: expected '<seconds> <pad> <control> <value>': " + raw);

            PadEvent e;
            e.Time = double.Parse(parts[0], CultureInfo.InvariantCulture);
            e.Pad = int.Parse(parts[1], CultureInfo.InvariantCulture);
            e.Control = parts[2];
            e.Value = double.Parse(parts[3], CultureInfo.InvariantCulture);
            if (e.Pad < 1 || e.Pad > 4)
                throw new FormatException("VirtualPad: pads are numbered 1 to 4: " + raw);
            if (Array.IndexOf(Buttons, e.Control) < 0 && Array.IndexOf(Axes, e.Control) < 0)
                throw new FormatException("VirtualPad: unknown control: " + raw);
            events.Add(e);
        }
        events.Sort((a, b) => a.Time.CompareTo(b.Time));
        return events;
    }

    static WasInit wasInit;
    static AttachVirtual attach;
    static JoystickOpen open;
    static SetVirtualButton setButton;
    static SetVirtualAxis setAxis;

    static T Function<T>(IntPtr library, string name)
    {
        return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
    }

    /// <summary>
    /// Binds to the game's SDL: the same file MonoGame loads, so both use one SDL.
    /// </summary>
    static void Load()
    {
        if (wasInit != null)
            return;
        string path = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
        IntPtr sdl = NativeLibrary.Load(File.Exists(path) ? path : "libSDL2-2.0.so.0");

        attach = Function<AttachVirtual>(sdl, "SDL_JoystickAttachVirtual");
        open = Function<JoystickOpen>(sdl, "SDL_JoystickOpen");
        setButton = Function<SetVirtualButton>(sdl, "SDL_JoystickSetVirtualButton");
        setAxis = Function<SetVirtualAxis>(sdl, "SDL_JoystickSetVirtualAxis");
        wasInit = Function<WasInit>(sdl, "SDL_WasInit");
    }

    /// <summary>
    /// Attaches the pads once the game's SDL runs its game-controller part; they become
    /// PlayerIndex.One onward.
    /// </summary>
    internal static IntPtr[] Attach(int pads)
    {
        Load();
        while ((wasInit(SDL_INIT_GAMECONTROLLER) & SDL_INIT_GAMECONTROLLER) == 0)
            Thread.Sleep(20);

        IntPtr[] joysticks = new IntPtr[pads];
        for (int i = 0; i < pads; i++)
        {
            int index = attach(SDL_JOYSTICK_TYPE_GAMECONTROLLER, Axes.Length, Buttons.Length, 0);
            joysticks[i] = open(index);
        }
        return joysticks;
    }

    /// <summary>
    /// A button is down for any value but 0; an axis takes -1 to 1.
    /// </summary>
    internal static void Set(IntPtr joystick, string control, double value)
    {
        int button = Array.IndexOf(Buttons, control);
        if (button >= 0)
            setButton(joystick, button, (byte)(value != 0 ? 1 : 0));
        else
            setAxis(joystick, Array.IndexOf(Axes, control), (short)(value < 0 ? value * 32768 : value * 32767));
    }

    static void Play(List<PadEvent> events)
    {
        int pads = 0;
        foreach (PadEvent e in events)
            pads = Math.Max(pads, e.Pad);
        IntPtr[] joysticks = Attach(pads);

        DateTime start = DateTime.Now;
        foreach (PadEvent e in events)
        {
            TimeSpan wait = start + TimeSpan.FromSeconds(e.Time) - DateTime.Now;
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);
            Set(joysticks[e.Pad - 1], e.Control, e.Value);
        }
    }
}
