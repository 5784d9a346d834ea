// Stand-in for melveLia's VidTriService engine component (not served by any registry): holds the
// clip's colour filter values (contrast, brightness, saturation, white balance, each -1..1), the
// looks, and the Mercalli analysis service it creates for the clip. The licence calls are
// stand-ins too: no key exists here, so the product always runs as the tryout.

using System;
using System.ComponentModel;
using System.Diagnostics;
using melveLia.MedullaClr.MediaClr.Service;
using melveLia.Medulla.SDK.Mercalli.MercalliServiceClr;

namespace melveLia.VidTriService
{
	public class VidTriMediaServiceComponent : Component
	{
		private readonly MercalliMediaServiceComponent mMercalliMediaService = new MercalliMediaServiceComponent();
		private readonly VidTriLookCollection mLooks = new VidTriLookCollection();
		private bool mProcessingEnabled;
		private float mContrast;
		private float mBrightness;
		private float mSaturation;
		private float mWhiteBalance;

		public event EventHandler ProcessingEnabledChanged;
		public event EventHandler FilterCBSParameterChanged;

		public VidTriMediaServiceComponent()
		{
		}

		public VidTriMediaServiceComponent(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>The analysis service, created by this component; it reads the clip of MediaProperty.</summary>
		[Category("Linking")]
		public MercalliMediaServiceComponent MercalliMediaService
		{
			[DebuggerStepThrough]
			get { return mMercalliMediaService; }
		}

		/// <summary>The clip; handed on to MercalliMediaService.</summary>
		[Category("Linking")]
		public MediaPropertyComponent MediaProperty
		{
			get { return mMercalliMediaService.MediaProperty; }
			set { mMercalliMediaService.MediaProperty = value; }
		}

		[Category("Behavior")]
		public bool ProcessingEnabled
		{
			[DebuggerStepThrough]
			get { return mProcessingEnabled; }
			set
			{
				if (mProcessingEnabled != value)
				{
					mProcessingEnabled = value;
					Raise(ProcessingEnabledChanged);
				}
			}
		}

		[Category("Data")]
		public VidTriLookCollection Looks
		{
			[DebuggerStepThrough]
			get { return mLooks; }
		}

		public float GetContrastInterpolateValue()
		{
			return mContrast;
		}

		public float GetBrightnessInterpolateValue()
		{
			return mBrightness;
		}

		public float GetSaturationInterpolateValue()
		{
			return mSaturation;
		}

		public float GetWhiteBalanceInterpolateValue()
		{
			return mWhiteBalance;
		}

		public void SetContrastKeyframeValue(float value)
		{
			if (Assign(ref mContrast, value))
			{
				Raise(FilterCBSParameterChanged);
			}
		}

		public void SetBrightnessKeyframeValue(float value)
		{
			if (Assign(ref mBrightness, value))
			{
				Raise(FilterCBSParameterChanged);
			}
		}

		public void SetSaturationKeyframeValue(float value)
		{
			if (Assign(ref mSaturation, value))
			{
				Raise(FilterCBSParameterChanged);
			}
		}

		public void SetWhiteBalanceKeyframeValue(float value)
		{
			if (Assign(ref mWhiteBalance, value))
			{
				Raise(FilterCBSParameterChanged);
			}
		}

		/// <summary>Sets the four filter values of the look; one FilterCBSParameterChanged if any changed.</summary>
		public void ApplyLook(VidTriLook look)
		{
			bool changed = Assign(ref mContrast, look.Contrast);
			changed |= Assign(ref mBrightness, look.Brightness);
			changed |= Assign(ref mSaturation, look.Saturation);
			changed |= Assign(ref mWhiteBalance, look.WhiteBalance);
			if (changed)
			{
				Raise(FilterCBSParameterChanged);
			}
		}

		/// <summary>A new look holding the four current filter values.</summary>
		public VidTriLook CurrentStateToLook()
		{
			return new VidTriLook(null, null, mContrast, mBrightness, mSaturation, mWhiteBalance);
		}

		/// <summary>Licence stand-in: no key exists, so this is never licensed.</summary>
		public static bool CheckLiz()
		{
			return false;
		}

		/// <summary>Licence stand-in: no key exists, so every serial is refused.</summary>
		public static bool AddSerial(string serial)
		{
			return false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				mMercalliMediaService.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Stores value clamped to -1..1; true if the field changed.</summary>
		private static bool Assign(ref float field, float value)
		{
			value = Math.Max(-1f, Math.Min(1f, value));
			if (field == value)
			{
				return false;
			}
			field = value;
			return true;
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
