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

    static T Function<T>(IntPtr library, string name)
    {
        return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
    }

    static void Play(List<PadEvent> events)
    {
        // The same file MonoGame loads, so both use one SDL.
        string path = Path.Combine(AppContext.BaseDirectory, "runtimes", "linux-x64", "native", "libSDL2-2.0.so.0");
        IntPtr sdl = NativeLibrary.Load(File.Exists(path) ? path : "libSDL2-2.0.so.0");

        WasInit wasInit = Function<WasInit>(sdl, "SDL_WasInit");
        AttachVirtual attach = Function<AttachVirtual>(sdl, "SDL_JoystickAttachVirtual");
        JoystickOpen open = Function<JoystickOpen>(sdl, "SDL_JoystickOpen");
        SetVirtualButton setButton = Function<SetVirtualButton>(sdl, "SDL_JoystickSetVirtualButton");
        SetVirtualAxis setAxis = Function<SetVirtualAxis>(sdl, "SDL_JoystickSetVirtualAxis");

        while ((wasInit(SDL_INIT_GAMECONTROLLER) & SDL_INIT_GAMECONTROLLER) == 0)
            Thread.Sleep(20);

        int pads = 0;
        foreach (PadEvent e in events)
            pads = Math.Max(pads, e.Pad);

        IntPtr[] joysticks = new IntPtr[pads];
        for (int i = 0; i < pads; i++)
        {
            int index = attach(SDL_JOYSTICK_TYPE_GAMECONTROLLER, Axes.Length, Buttons.Length, 0);
            joysticks[i] = open(index);
        }

        DateTime start = DateTime.Now;
        foreach (PadEvent e in events)
        {
            TimeSpan wait = start + TimeSpan.FromSeconds(e.Time) - DateTime.Now;
            if (wait > TimeSpan.Zero)
                Thread.Sleep(wait);

            IntPtr joystick = joysticks[e.Pad - 1];
            int button = Array.IndexOf(Buttons, e.Control);
            if (button >= 0)
                setButton(joystick, button, (byte)(e.Value != 0 ? 1 : 0));
            else
                setAxis(joystick, Array.IndexOf(Axes, e.Control), (short)(e.Value < 0 ? e.Value * 32768 : e.Value * 32767));
        }
    }
}
