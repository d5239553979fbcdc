// Stand-in for an Xbox 360 controller: one SDL virtual game controller, attached to the SDL
// library that MonoGame loaded, which MonoGame's GamePad then reads as PlayerIndex.One. SDL keeps
// it for the whole process, so there is one at a time, reused across games.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace EasterBunneh
{
    public class VirtualGamePad
    {
        const string Sdl = "libSDL2-2.0.so.0";
        const int GameControllerType = 1;

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        static VirtualGamePad attached;
        readonly int deviceIndex;
        readonly IntPtr joystick;

        VirtualGamePad()
        {
            deviceIndex = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
            if (deviceIndex < 0) { throw new InvalidOperationException("SDL could not attach a virtual controller."); }
            joystick = SDL_JoystickOpen(deviceIndex);
            SetTriggers(0, 0);
        }

        /// <summary>The attached controller, attached first if there is none. Call it once the game's window exists.</summary>
        public static VirtualGamePad Attach()
        {
            if (attached == null) { attached = new VirtualGamePad(); }
            return attached;
        }

        public void Detach()
        {
            SDL_JoystickClose(joystick);
            SDL_JoystickDetachVirtual(deviceIndex);
            attached = null;
        }

        public void Press(Buttons button) { SDL_JoystickSetVirtualButton(joystick, ButtonNumber(button), 1); }

        public void Release(Buttons button) { SDL_JoystickSetVirtualButton(joystick, ButtonNumber(button), 0); }

        /// <summary>X right and Y up, each from -1 to 1, as XNA reads the stick; SDL's Y points down.</summary>
        public void SetLeftStick(Vector2 stick)
        {
            SDL_JoystickSetVirtualAxis(joystick, 0, (short)(MathHelper.Clamp(stick.X, -1, 1) * short.MaxValue));
            SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-MathHelper.Clamp(stick.Y, -1, 1) * short.MaxValue));
        }

        /// <summary>Each from 0 (released) to 1 (pulled all the way).</summary>
        public void SetTriggers(float left, float right)
        {
            SDL_JoystickSetVirtualAxis(joystick, 4, TriggerAxis(left));
            SDL_JoystickSetVirtualAxis(joystick, 5, TriggerAxis(right));
        }

        static short TriggerAxis(float pull)
        {
            return (short)(short.MinValue + MathHelper.Clamp(pull, 0, 1) * ushort.MaxValue);
        }

        static int ButtonNumber(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return 0;
                case Buttons.B: return 1;
                case Buttons.X: return 2;
                case Buttons.Y: return 3;
                case Buttons.Back: return 4;
                case Buttons.Start: return 6;
                default: throw new ArgumentException("The stand-in has no " + button + " button.");
            }
        }
    }
}
