/*
 * Holds one process-wide rotation value and raises RotationChanged, with a null sender, only when
 * a set changes it. IsLandscape counts 90 and 270 as landscape.
 */
using System;
using Xamarin.Forms;

namespace AppView
{
	public static class Orientation
	{
		private static Rotation _rotation;
		public static EventHandler RotationChanged;

		public static Rotation Rotation
		{
			get => _rotation;
			set
			{
				if (Rotation != value)
				{
					_rotation = value;
					OnRotationChanged();
				}
			}
		}

		public static bool IsLandscape => Rotation == Rotation.Rotation90 || Rotation == Rotation.Rotation270;

		static void OnRotationChanged()
		{
			RotationChanged?.Invoke(null, EventArgs.Empty);
		}
	}
}
