/*
 * Holds the settings of an ECG reading in nullable fields. Each stored property's setter raises a
 * change notification only when the new value differs from the current one.
 */
namespace VS2ThemeEditor.Model {
    public class ECG : Notifier {
        /// <summary>
        /// The early return on equal values keeps listeners from being notified when a property is
        /// set to what it already holds. For nullable members, null equals null, so setting null
        /// over null is also silent.
        /// </summary>
        public string Rhythm { get { return _rhythm; } set { if (_rhythm == value) return; _rhythm = value; RaisePropertyChanged("Rhythm"); } }
        string _rhythm;
        public int? Extrasystole { get { return _extrasystole; } set { if (_extrasystole == value) return; _extrasystole = value; RaisePropertyChanged("Extrasystole"); } }
        int? _extrasystole;
        public int? ExtrasystoleFrequency { get { return _extrasystoleFrequency; } set { if (_extrasystoleFrequency == value) return; _extrasystoleFrequency = value; RaisePropertyChanged("ExtrasystoleFrequency"); } }
        int? _extrasystoleFrequency;
        public bool? PEA { get { return _pea; } set { if (_pea == value) return; _pea = value; RaisePropertyChanged("PEA"); } }
        bool? _pea;
        public bool? ACArtifacts { get { return _acArtifacts; } set { if (_acArtifacts == value) return; _acArtifacts = value; RaisePropertyChanged("ACArtifacts"); } }
        bool? _acArtifacts;
        public bool? MuscularArtifacts { get { return _muscularArtifacts; } set { if (_muscularArtifacts == value) return; _muscularArtifacts = value; RaisePropertyChanged("MuscularArtifacts"); } }
        bool? _muscularArtifacts;
        /// <summary>
        /// Computed on each get from the two artifact flags. It returns null when either flag is
        /// unset, otherwise true only when both are false. For example, muscular false and AC true
        /// gives false.
        /// </summary>
        public bool? NoArtifacts { get { if (!_muscularArtifacts.HasValue || !_acArtifacts.HasValue) return null; return !_muscularArtifacts.Value && !_acArtifacts.Value; } }
        public int? AVBlockRatio { get { return _avblockRatio; } set { if (_avblockRatio == value) return; _avblockRatio = value; RaisePropertyChanged("AVBlockRatio"); } }
        int? _avblockRatio;
        public int? VFAmplitude { get { return _vfAmplitude; } set { if (_vfAmplitude == value) return; _vfAmplitude = value; RaisePropertyChanged("VFAmplitude"); } }
        int? _vfAmplitude;
    }
}
