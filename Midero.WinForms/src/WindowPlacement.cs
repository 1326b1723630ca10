/*
 * A serializable struct laid out sequentially for the Win32 GetWindowPlacement and
 * SetWindowPlacement calls. It saves window state as ten comma-separated integers with ToString
 * and rebuilds it with Parse. The Length field is excluded from that text, so Parse starts from
 * Default to restore the size value that Win32 requires.
 */
using System;
using System.Runtime.InteropServices;

namespace Midero.WinForms
{
#pragma warning disable CA1815 // Przesłanianie metod równości i operatorów dla typów wartości
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct WindowPlacement
{
	public static WindowPlacement Default { get {
		WindowPlacement wp = new WindowPlacement();
		// Win32 requires the length field to hold the structure size before GetWindowPlacement or
		// SetWindowPlacement is called.
		wp.Length = Marshal.SizeOf(wp);
		return wp; } }

	public override string ToString()
	{
		// Field order here must match Parse exactly, e.g. "0,1,-1,-1,-1,-1,100,100,800,600" for
		// flags, show command, min, max and normal rectangle.
		string[] args = new string[10];
		int i = 0;
		args[i++] = Flags.ToString();
		args[i++] = ((int)ShowCmd).ToString();
		args[i++] = MinPosition.x.ToString();
		args[i++] = MinPosition.y.ToString();
		args[i++] = MaxPosition.x.ToString();
		args[i++] = MaxPosition.y.ToString();
		args[i++] = NormalPosition.left.ToString();
		args[i++] = NormalPosition.top.ToString();
		args[i++] = NormalPosition.right.ToString();
		args[i++] = NormalPosition.bottom.ToString();
		return String.Join(",", args);
	}

	public static WindowPlacement Parse(string s)
	{
		string[] args = s.Split(',');
		// A wrong field count throws here, and a non-numeric field makes int.Parse throw.
		if (args.Length != 10)
			throw new FormatException();
		WindowPlacement wp = Default;
		int i = 0;
		wp.Flags = int.Parse(args[i++]);
		wp.ShowCmd = (ShowWindowCommands)int.Parse(args[i++]);
		wp.MinPosition.x = int.Parse(args[i++]);
		wp.MinPosition.y = int.Parse(args[i++]);
		wp.MaxPosition.x = int.Parse(args[i++]);
		wp.MaxPosition.y = int.Parse(args[i++]);
		wp.NormalPosition.left = int.Parse(args[i++]);
		wp.NormalPosition.top = int.Parse(args[i++]);
		wp.NormalPosition.right = int.Parse(args[i++]);
		wp.NormalPosition.bottom = int.Parse(args[i++]);
		return wp;
	}

	/// <summary>
	/// Field order mirrors the native layout because the struct is marshalled sequentially;
	/// reordering breaks both Win32 calls.
	/// </summary>
	public int Length;
	public int Flags;
	public ShowWindowCommands ShowCmd;
	public POINT MinPosition;
	public POINT MaxPosition;
	public RECT NormalPosition;

	public bool GetWindowPlacement(nint hWnd)
	{
		// Overwrites this instance in place, so set Length first, for example by starting from
		// Default.
		return WinApi.GetWindowPlacement(hWnd, out this);
	}

	public bool SetWindowPlacement(nint hWnd)
	{
		return WinApi.SetWindowPlacement(hWnd, ref this);
	}
}
#pragma warning restore CA1815
}
