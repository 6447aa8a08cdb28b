/*
 * Wraps an embedded Flash ActiveX control in static helpers that load a movie file, start or halt
 * playback, and read or write its scale. Each helper reports success through its return value
 * rather than an exception. Each one catches only AxHost.InvalidActiveXStateException, which
 * AxHost raises when the underlying control has not been created yet. Callers can therefore call
 * these helpers before the control exists and check the result.
 */
using System;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
using System.IO;

namespace InteractiveAnimationViewer
{
    class AnimationManager
    {
        internal static double Scale = 1;

        internal static bool Load(AxShockwaveFlash flash, String path)
        {
            try
            {
                FileInfo f = new FileInfo(path);
                if (f.Exists)
                {
                    // FullName resolves a relative path against the process's current directory
                    // before the path reaches the control; a missing file returns false without
                    // touching the control.
                    path = f.FullName;
                    // Layer 0 is the base level, so the new movie replaces the one currently
                    // shown.
                    flash.LoadMovie(0, path);
                    return true;
                }
                else
                    return false;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return false;
            }
        }

        internal static bool Play(AxShockwaveFlash flash)
        {
            try
            {
                flash.Play();
                return true;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return false;
            }
        }

        internal static bool Pause(AxShockwaveFlash flash)
        {
            try
            {
                flash.Stop();
                return true;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return false;
            }
        }

        internal static bool Stop(AxShockwaveFlash flash)
        {
            try
            {
                flash.Stop();
                return true;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return false;
            }
        }

        internal static bool SetScale(AxShockwaveFlash flash, double scaleValue)
        {
            try
            {
                // The control works in percentages, so 1.5 becomes 150, and properties 2 and 3 of
                // the root "/" both get that same value.
                double scale = scaleValue * 100;
                flash.TSetPropertyNum("/", 2, scale);
                flash.TSetPropertyNum("/", 3, scale);
                return true;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return false;
            }
        }

        internal static double GetScale(AxShockwaveFlash flash)
        {
            try
            {
                // Only property 2 is read back and divided by 100, so 150 gives 1.5; -1 means the
                // control was not available.
                return flash.TGetPropertyAsNumber("/", 2) / 100;
            }
            catch (AxHost.InvalidActiveXStateException)
            {
                return -1;
            }
        }
    }
}
