/*
 * Reads a theme out of a parsed XML document and turns it into a Theme model object, as one part
 * of the partial ShellViewModel class. ReadThemeFromDocument builds one LINQ to XML query that
 * maps each Theme element onto model objects. It covers the theme's waiting states with their
 * Parameter name/value pairs, its event groups, its favorites and its sounds, and wraps each list
 * through CollectionFromList. Only the first Theme element is kept, and a blank Theme stands in
 * when there is none. Two conversion methods then run on the result before it is returned, so
 * callers always get a theme that has already passed through them.
 */
using System;
using System.Linq;
using System.Windows;

using Caliburn.Micro;

using VS2ThemeEditor.Model;

using System.Xml.Linq;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// Most State fields are copied straight from a parameter, but a few are derived. TheECG is
        /// null only when no Parameter is named Rhythm at all; a Rhythm entry with an empty value
        /// still creates an ECG, whose Rhythm is null. A Rhythm of Hypokalemic is stored as Long
        /// QT. When Rhythm is VF, HR takes the VFAmplitude value instead of the HR parameter, so VF
        /// with VFAmplitude 3 and HR 80 gives HR 3. SeizureType is -1 when SeizureOn reads false,
        /// and is read normally when SeizureOn is true or absent. The etCO2Waveform, ChestRise and
        /// PharyngealObstruction fields go through helper methods that receive the raw lookups,
        /// each possibly null.
        /// </summary>
        private Theme ReadThemeFromDocument(XDocument doc)
        {
            // Starts as a blank Theme so that a document without any Theme element still yields an
            // object. The two conversion calls below then run on this blank instance just as they
            // would on one that was read.
            Theme theme = new Theme();
            // Deferred query producing one Theme per Theme element found anywhere in the document;
            // nothing is read until it is enumerated further down. Sections are found with
            // Elements, so WaitingStates, Events, Favorites and Sounds must be direct children of
            // the Theme. The State, Group, Event and Sound items under them are found with
            // Descendants, at any depth. Several State properties read keys named differently:
            // RespirationRate from RR, Temperature from Temp, TPeri from TempPeri, MuscleTone from
            // MovementState, LungCompliance from LungCompliancePercent, LimpHead from HeadLimp,
            // AllNormal from ALL_NORMAL, and the sternum and left-hand refill times from
            // CapillaryRefillTime and CapillaryRefillTimePeri.
            var themes = from t in doc.Descendants("Theme")
                         select new Theme()
                                    {
                                        // The name attribute is required. SimulatorType falls back
                                        // to 1 when the simulator attribute is absent or empty;
                                        // otherwise int.Parse applies, so "30" gives 30 and
                                        // non-numeric text throws FormatException. Each State
                                        // re-reads this same attribute to route values. With
                                        // simulator 30 or 32, the AirwayBlockage parameter goes to
                                        // PulmonaryResistance; in every other case, including
                                        // absent or empty, it goes to AirwayObstruction, and the
                                        // other field stays null. TongueFallback is read only when
                                        // the attribute is absent, empty, 20 or 32. Example:
                                        // simulator="32" with AirwayBlockage 40 gives
                                        // PulmonaryResistance 40, AirwayObstruction null, and
                                        // TongueFallback read; simulator="30" leaves
                                        // TongueFallback null.
                                        Name = t.Attribute("name").Value,
                                        SimulatorType = ((t.Attribute("simulator") != null) && (t.Attribute("simulator").Value != string.Empty) ? int.Parse(t.Attribute("simulator").Value) : 1),
                                        
                                        WaitingStates =
                                            CollectionFromList(
                                                (from s in t.Elements("WaitingStates").Descendants("State")
                                                select new State
                                                           {
                                                               // The state's name attribute is required. Every
                                                               // parameter below is looked up the same way. Among
                                                               // Parameter elements at any depth under the State,
                                                               // it takes the first in document order whose name
                                                               // child equals the key exactly (ordinal,
                                                               // case-sensitive) and whose value child is
                                                               // non-empty. It then converts that value element
                                                               // with an explicit XElement cast. A missing or
                                                               // empty-valued key gives null rather than a default,
                                                               // a later duplicate is ignored, and a value the cast
                                                               // can't read throws FormatException. The casts parse
                                                               // through XmlConvert, so the double read for EtCO2
                                                               // must use invariant format, "4.5" rather than
                                                               // "4,5".
                                                               Name = s.Attribute("name").Value,
                                                               TheECG = 
                                                                   (!s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Rhythm")).Any() ? 
                                                                   null :
                                                                   new ECG
                                                                       {
                                                                           Rhythm = 
                                                                               ((string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Rhythm") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault() == "Hypokalemic" ? 
                                                                               "Long QT" : 
                                                                               (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Rhythm") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()),
                                                                           Extrasystole =
                                                                               (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ExtraSystoleType") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           ExtrasystoleFrequency =
                                                                               (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ExtraSystoleProbability") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           MuscularArtifacts =
                                                                               (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("MuscularArtifacts") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           ACArtifacts =
                                                                               (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ACArtifacts") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           VFAmplitude =
                                                                               (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("VFAmplitude") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           AVBlockRatio =
                                                                               (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("AVBlockRatio") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                           PEA =
                                                                               (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PEA") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                                       }),
                                                               PacingResponse =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PacingResponse") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PacingThreshold =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PacingThreshold") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               HR =
                                                                   (string)(s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Rhythm") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()) == "VF" ?
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("VFAmplitude") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault() :
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("HR") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               SpO2 =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("SpO2") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               Cyanosis =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Cyanosis") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CyanosisThreshold =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CyanosisThreshold") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               RespirationRate =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("RR") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BPSystolic =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BPSystolic") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BPDiastolic =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BPDiastolic") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               Temperature =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Temp") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               TPeri =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("TempPeri") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               etCO2 =
                                                                   (double?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EtCO2") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),

                                                               etCO2Waveform =
                                                                   etCO2WaveToString((int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EtCO2InspirationSlope") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(), (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EtCO2ExpirationSlope") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()),

                                                               LeftLungSound = 
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeft") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LeftLungSoundVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeft") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LeftLungSoundPosterior =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftPosterior") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LeftLungSoundVolumePosterior =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeftPosterior") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               RightLungSound =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRight") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               RightLungSoundVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRight") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               RightLungSoundPosterior =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightPosterior") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               RightLungSoundVolumePosterior =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRightPosterior") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundLeftAnteriorLower =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftAnteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeLeftAnteriorLower =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeftAnteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundLeftAnteriorUpper =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftAnteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeLeftAnteriorUpper =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeftAnteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundLeftPosteriorLower =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftPosteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeLeftPosteriorLower =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeftPosteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundLeftPosteriorUpper =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftPosteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeLeftPosteriorUpper =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeLeftPosteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundRightAnteriorLower =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightAnteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeRightAnteriorLower =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRightAnteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundRightAnteriorUpper =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightAnteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeRightAnteriorUpper =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRightAnteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundRightPosteriorLower =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightPosteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeRightPosteriorLower =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRightPosteriorLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundRightPosteriorUpper =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightPosteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundVolumeRightPosteriorUpper =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundVolumeRightPosteriorUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundLeftPreset =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundLeftPreset") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungSoundRightPreset =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungSoundRightPreset") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSound =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSound") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundVolume") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundUpperLeft =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundLeftUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundUpperLeftVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundVolumeLeftUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundUpperRight =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundRightUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundUpperRightVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundVolumeRightUpper") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundLowerLeft =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundLeftLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundLowerLeftVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundVolumeLeftLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundLowerRight =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundRightLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BowelSoundLowerRightVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BowelSoundVolumeRightLower") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               HeartSound =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("HeartSound") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               HeartSoundVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("HeartSoundVolume") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PulmonaryResistance =
                                                                   ((t.Attribute("simulator") != null) && (t.Attribute("simulator").Value != string.Empty) && ((int.Parse(t.Attribute("simulator").Value) == 30) || (int.Parse(t.Attribute("simulator").Value) == 32))) ?
                                                                    (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("AirwayBlockage") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault() :
                                                                    (int?)null,
                                                               TongueFallback =
                                                                   ((t.Attribute("simulator") == null) || (t.Attribute("simulator").Value == string.Empty) || (int.Parse(t.Attribute("simulator").Value) == 20) || (int.Parse(t.Attribute("simulator").Value) == 32)) ? 
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("TongueFallback") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault() :
                                                                   (bool?)null,
                                                               AirwayObstruction =
                                                                   ((t.Attribute("simulator") == null) || (t.Attribute("simulator").Value == string.Empty) || ((int.Parse(t.Attribute("simulator").Value) != 30) && (int.Parse(t.Attribute("simulator").Value) != 32))) ?
                                                                    (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("AirwayBlockage") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault() :
                                                                    (int?)null,
                                                               OverridePulse =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("OverridePulse") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PulseCentral =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PulseCentral") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PulsePeripheral =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PulsePeripheral") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               KorotkoffGap =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("KorotkoffGap") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               KorotkoffVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("KorotkoffVolume") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               TransitionTime =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("TransitionTime") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               AllNormal =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ALL_NORMAL") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               ShockActivation =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ShockActivation") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               ExhaleCO2 =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ExhaleCO2") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               ChestRise =
                                                                   GetIntFromBoolIntString(s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("ChestRise") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()),
                                                               PharyngealObstruction =
                                                                   GetBoolFromBoolIntString(s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PharyngealObstruction") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()),
                                                               Laryngospasm =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Laryngospasm") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               BreathingPattern =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("BreathingPattern") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               SilencePulses =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("SilencePulses") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               MuscleTone =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("MovementState") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LungCompliance =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("LungCompliancePercent") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               OpeningBreathsCount =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("OpeningBreathsCount") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               VocalSound =
                                                                   (string)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("VocalSound") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               VocalSoundVolume =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("VocalSoundVolume") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               VocalSoundRepeat =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("VocalSoundRepeat") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               StartState =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("StartState") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               TongueEdema =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("TongueEdema") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               StomachDistension =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("StomachDistension") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               SeizureStrength =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("SeizureStrength") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               SeizureType =
                                                                   ((bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("SeizureOn") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()) == false ?
                                                                   -1 :
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("SeizureType") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               HeadSeizure =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("HeadSeizure") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyeSeizure =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyeSeizure") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               LimpHead =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("HeadLimp") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CompressorOn =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CompressorOn") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CompressorSetting =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CompressorSetting") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PneumothoraxLeft =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PneumothoraxLeft") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               PneumothoraxRight =
                                                                   (bool?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("PneumothoraxRight") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyesBlinkRate =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyesBlinkRate") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyesLightSensitivity =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyesLightSensitivity") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyesEyelidStatus =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyesEyelidStatus") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyesPupilSizeLeft =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyesPupilSizeLeft") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EyesPupilSizeRight =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EyesPupilSizeRight") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CapillaryRefillTimeEnabled =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CapillaryRefill") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CapillaryRefillTimeLeftHand_Seconds =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CapillaryRefillTimePeri") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               CapillaryRefillTimeSternum_Seconds =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("CapillaryRefillTime") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               Fontanelle =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("Fontanelle") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault(),
                                                               EnlargedLiver =
                                                                   (int?)s.Descendants("Parameter").Where(prm => prm.Element("name").Value.Equals("EnlargedLiver") && prm.Element("value").Value != string.Empty).Select(prm => prm.Element("value")).FirstOrDefault()
                                                           }).ToList()),
                                        
                                        EventGroups =
                                            CollectionFromList(
                                                (from grp in t.Elements("Events").Descendants("Group")
                                                select new EventGroup
                                                           {
                                                               // Each Group at any depth under the Events child
                                                               // becomes an EventGroup. Its name attribute is
                                                               // required, and its icon attribute goes through
                                                               // int.Parse: a missing icon attribute throws
                                                               // NullReferenceException when Value is read, and
                                                               // non-numeric text throws FormatException. Events
                                                               // gathers Event elements at any depth below the
                                                               // group, so an Event inside a Group nested in
                                                               // another Group is listed under both groups.
                                                               Name = grp.Attribute("name").Value,
                                                               Icon = int.Parse(grp.Attribute("icon").Value),
                                                               Events =
                                                                   CollectionFromList((from evnt in grp.Descendants("Event")
                                                                                      select new Event
                                                                                                 {
                                                                                                     // Only the Event's name child element is read; if it
                                                                                                     // is missing, NullReferenceException is thrown. Any
                                                                                                     // other content of the Event element is not carried
                                                                                                     // into the model here.
                                                                                                     Name = evnt.Element("name").Value,
                                                                                                 }).ToList())
                                                           }).ToList()),
                                        
                                        FavoriteEvents =
                                            (from favs in t.Elements("Favorites")
                                             select new Favorites
                                                        {
                                                            // Only the first Favorites child of the Theme is
                                                            // used, through the FirstOrDefault after this
                                                            // select; further Favorites elements are ignored.
                                                            // With none, FavoriteEvents is null rather than an
                                                            // empty Favorites object. A Favorites element deeper
                                                            // than a direct child is not seen, because Elements
                                                            // is used.
                                                            Name = favs.Attribute("name").Value,
                                                            Events =
                                                                CollectionFromList((from events in favs.Descendants("Event")
                                                                                   select new Event
                                                                                              {
                                                                                                  // Favorite entries are matched by name only, read
                                                                                                  // from the name child as for group events. These
                                                                                                  // Event objects are new instances, separate from
                                                                                                  // those in EventGroups even when the names match,
                                                                                                  // since each select creates its own objects.
                                                                                                  Name = events.Element("name").Value
                                                                                              }).ToList())
                                                        }).FirstOrDefault(),
                                        
                                        Sounds =
                                            CollectionFromList((from sound in t.Elements("Sounds").Descendants("Sound")
                                                               select new Sound
                                                                          {
                                                                              // Sound elements at any depth under the Sounds child
                                                                              // each map to a Sound, and both the name and
                                                                              // filename attributes are required. The filename
                                                                              // text is copied exactly as written in the document.
                                                                              Name = sound.Attribute("name").Value,
                                                                              FileName = sound.Attribute("filename").Value,

                                                                          }).ToList())
                                    };

            // Count() runs the whole query, building every Theme in the document, and First() then
            // runs it again from the start to build the first one afresh. So a parse failure in
            // any Theme element aborts the read, even though only the first is kept, and any later
            // Theme elements are built and then discarded. With zero Theme elements, the blank
            // theme from above stays.
            if (themes.Count() > 0)
                theme = themes.First();

            // Runs only after the complete Theme, including every waiting state, has been built.
            // Whatever it converts therefore sees each state's values as read above, including the
            // ones that depend on the simulator attribute. It also runs on the blank theme when
            // the document had no Theme element.
            theme.convertTongueFallbackToShowing();
            // Called second, after convertTongueFallbackToShowing, on the same instance. The
            // result of either call, if any, is not used, so any effect has to come through the
            // theme object itself. All lung sound keys read above, per side, posterior, anterior
            // and posterior upper and lower zones, and the presets, are already set when this
            // runs.
            theme.convertLungSoundLinking();
            
            // Never null: it is either the first built Theme or the blank one. No exception from
            // the reading above is caught here, so it reaches the caller. A missing required
            // attribute or child element (theme, state, group or sound name, icon, filename, or a
            // Parameter's or Event's name child) raises NullReferenceException. Text that
            // int.Parse or an XElement cast can't read raises FormatException.
            return theme;
        }
    }
}
