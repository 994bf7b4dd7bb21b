/*
 * Serializable periodic signal generator. Evaluate maps a time to a value of the chosen waveform,
 * with phase measured in cycles, so p = frequency * time + phase grows by 1 per period. The raw
 * wave lies in [-1, 1], or is 0 or 1 for Pulse. It is optionally folded to its absolute value,
 * then scaled by amplitude and the invert sign and offset by Constant.
 */
using System;
using UnityEngine;

namespace Norribex {
    [Serializable]
    public sealed class SignalWave {
        public enum SignalType {
            Sine, Square, Triangle, Sawtooth, Pulse
        }

        [SerializeField] private SignalType _wave_type = SignalType.Sine;
        public SignalType WaveType {
            get { return _wave_type; }
            set { _wave_type = value; }
        }

        [SerializeField] private float _frequency = 1f;
        public float Frequency {
            get { return _frequency; }
            set { _frequency = value; }
        }

        [SerializeField] private float _phase;
        public float Phase {
            get { return _phase; }
            set { _phase = value; }
        }

        [SerializeField] private float _amplitude = 1f;
        public float Amplitude {
            get { return _amplitude; }
            set { _amplitude = value; }
        }

        [SerializeField] private float _constant;
        public float Constant {
            get { return _constant; }
            set { _constant = value; }
        }

        /// <summary>
        /// Stored as a ±1 multiplier rather than a bool so Evaluate can multiply by it directly.
        /// </summary>
        [SerializeField] private float _invert = 1;
        public bool  Invert {
            get { return Mathy.IsSame(_invert, -1f); }
            set { _invert = value ? -1 : 1; }
        }

        [SerializeField] private bool _absolute;
        public bool Absolute {
            get { return _absolute; }
            set { _absolute = value; }
        }

        public SignalWave() { }

        public SignalWave(SignalType signal_type) {
            _wave_type = signal_type;
        }

        public SignalWave(SignalType signal_type, float frequency, float amplitude, float phase) {
            _wave_type = signal_type;
            _frequency = frequency;
            _amplitude = amplitude;
            _phase = phase;
        }

        public float Evaluate(float time) {
            float v;
            float p = _frequency * time + _phase;
            switch (_wave_type) {
                case SignalType.Sine:
                    v = (float)Math.Sin(Math.PI * 2 * p);
                    break;
                case SignalType.Square:
                    // Sign of the sine, so it is exactly 0 at each zero crossing, e.g. p = 0.
                    v = Math.Sign(Math.Sin(Math.PI * 2 * p));
                    break;
                case SignalType.Triangle:
                    // Scaled distance of p - 0.25 to the nearest integer: p = 0.25 gives 1, p = 0
                    // gives 0, p = 0.75 gives -1.
                    v = 1f - 4f * (float)Math.Abs(Math.Round((double)(p - 0.25f)) - (p - 0.25f));
                    break;
                case SignalType.Sawtooth:
                    // Rises from -1 to just under 1 each cycle: p = 0.25 gives 0.5, and p = 0.5
                    // wraps to -1.
                    v =  2f * (p - Mathf.Floor(p + 0.5f));
                    break;
                case SignalType.Pulse:
                    // Returns 1 only where |sin| reaches 0.99, a narrow window around each peak
                    // and trough, so there are two pulses per cycle.
                    v = Math.Abs(Math.Sin(Math.PI * 2 * p)) < 0.99 ? 0f : 1f;
                    break;
                // Unknown types return 1 with amplitude, invert and constant not applied.
                default: return 1f;
            }
            if (Absolute && v < 0f) v = -v;
            return _invert * _amplitude * v + _constant;
        }
    }
}
