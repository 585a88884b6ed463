// Stand-in for a Galil DMC motion controller (a device), simulated inside the process for the gclib
// stand-in. It keeps its own state: variables, four axes (X Y Z W, also named A B C D), digital
// outputs, inputs, analog inputs and a downloaded program. Commands answer from that state in the
// controller's reply form (" 1.0000\r\n:"). A program label run with XQ executes its lines up to EN;
// of the controller language it knows only MG (queued as an unsolicited message), NAME=value and
// the same commands a host can send, and JP #label,condition: a jump back to a label waits there,
// as the program's loop would, until a host command makes the condition false. Position moves
// finish at once; jogs move with time until stopped. The controller is also the cell around it:
// a vacuum channel reads its vacuum while its valve output is set and a part seals the cup;
// what nothing in the cell causes (the emergency stop, a missing part) is set by SetAbort and
// SetPartMissing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

public class SimulatedController
{
    private static readonly Dictionary<string, SimulatedController> _controllers = new Dictionary<string, SimulatedController>();
    private static readonly CultureInfo _inv = CultureInfo.InvariantCulture;
    private const string Axes = "XYZW";

    private class Axis
    {
        public double Position, Target, JogSpeed, Speed = 25000, Accel = 256000, Decel = 256000;
        public double Lower = -2147483648, Upper = 2147483647, Gear;
        public bool JogMode, Jogging, MotorOff;
        public DateTime JogStart;

        public double Now
        {
            get
            {
                if (!Jogging) return Position;
                double p = Position + JogSpeed * (DateTime.Now - JogStart).TotalSeconds;
                return Math.Max(Lower, Math.Min(Upper, p));
            }
        }

        public void Stop()
        {
            Position = Now;
            Jogging = false;
        }
    }

    private readonly object _lock = new object();
    private readonly Dictionary<string, double> _variables = new Dictionary<string, double>();
    private readonly Axis[] _axes = { new Axis(), new Axis(), new Axis(), new Axis() };
    private readonly bool[] _outputs = new bool[97];
    private readonly bool[] _inputs = new bool[97];
    private readonly bool[] _partMissing = new bool[9];
    private readonly Dictionary<int, int> _threads = new Dictionary<int, int>();  // thread: line it runs or waits at
    private bool _fAbort;
    // The valve outputs of the vacuum channels @AN[1] pick, [3] nest chuck, [4] centre, [5] transfer.
    private static readonly int[] VacuumValves = { 0, 5, 0, 56, 6, 7, 0, 0, 0 };
    private const double VacuumVolts = 4.0;
    private readonly StringBuilder _messages = new StringBuilder();
    private string[] _program = new string[0];

    /// <summary>The inputs, with those that sense the device's own state: 6, the pick-and-place head up, while output 2 (head down) is off;
    /// the table's sensors, which read 0 at their position: 5 at zero (X), 7 at 90 (Y), turned there by output 8.</summary>
    private bool[] Inputs
    {
        get { _inputs[6] = !_outputs[2]; _inputs[5] = _outputs[8]; _inputs[7] = !_outputs[8]; return _inputs; }
    }

    public static SimulatedController At(string address)
    {
        lock (_controllers)
        {
            SimulatedController c;
            if (!_controllers.TryGetValue(address, out c)) _controllers[address] = c = new SimulatedController();
            return c;
        }
    }

    /// <summary>Runs a command line; false (with "?" and the reason in the reply) when a statement is rejected.</summary>
    public bool Command(string line, out string reply)
    {
        var sb = new StringBuilder();
        lock (_lock)
        {
            foreach (string statement in Split(line))
            {
                string output;
                try
                {
                    output = Execute(statement.Trim(), false);
                }
                catch (Exception ex)
                {
                    reply = sb + "?" + ex.Message;
                    return false;
                }
                if (output != null) sb.Append(output).Append("\r\n");
                sb.Append(':');
            }
            foreach (int thread in new List<int>(_threads.Keys)) Resume(thread);
        }
        reply = sb.ToString();
        return true;
    }

    public void Download(string[] lines)
    {
        lock (_lock)
        {
            _program = lines;
            _threads.Clear();
            // As on the controller, the variables a program names exist once it is downloaded.
            foreach (string l in lines)
                foreach (string s in Split(l))
                {
                    Match m = Regex.Match(s.Trim(), @"^([A-Za-z_][A-Za-z0-9_]*)\s*=");
                    if (m.Success && !IsAxisParameter(s.Trim()) && !_variables.ContainsKey(m.Groups[1].Value))
                        _variables[m.Groups[1].Value] = 0;
                }
        }
    }

    /// <summary>The controller's one buffer of unsolicited messages: whichever handle reads it first gets them.</summary>
    public string TakeMessages()
    {
        lock (_lock)
        {
            string s = _messages.ToString();
            _messages.Length = 0;
            return s;
        }
    }

    /// <summary>The emergency-stop button: pressed, the abort input reads active (_AB 0).</summary>
    public void SetAbort(bool fPressed)
    {
        lock (_lock) _fAbort = fPressed;
    }

    /// <summary>No part on the cup of a vacuum channel: it reads no vacuum whatever its valve.</summary>
    public void SetPartMissing(int iChannel, bool fMissing)
    {
        lock (_lock) _partMissing[iChannel] = fMissing;
    }

    public bool IsMoving(string axes)
    {
        lock (_lock)
        {
            foreach (int a in AxisList(axes))
                if (_axes[a].Jogging && _axes[a].Now > _axes[a].Lower && _axes[a].Now < _axes[a].Upper) return true;
            return false;
        }
    }

    /// <summary>Splits a line at ';' outside quotes.</summary>
    private static IEnumerable<string> Split(string line)
    {
        int start = 0;
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            if (line[i] == '"') quoted = !quoted;
            else if (line[i] == ';' && !quoted)
            {
                yield return line.Substring(start, i - start);
                start = i + 1;
            }
        }
        if (line.Substring(start).Trim().Length > 0 || start == 0) yield return line.Substring(start);
    }

    private static bool IsAxisParameter(string s)
    {
        return Regex.IsMatch(s, @"^(PA|PR|JG|SP|AC|DC|BL|FL|GR)[XYZWABCD]\s*=");
    }

    /// <summary>Executes one statement; returns its output line, or null when it has none.</summary>
    private string Execute(string s, bool fromProgram)
    {
        if (s.Length == 0 || s.StartsWith("'") || s.StartsWith("REM")) return null;
        if (s.StartsWith("XQ"))
        {
            string[] xq = s.Substring(2).Split(',');
            Run(xq[0].Trim(), xq.Length > 1 && xq[1].Trim().Length > 0 ? (int)Evaluate(xq[1]) : 0);
            return null;
        }
        if (s.StartsWith("MG"))
        {
            string text = Message(s.Substring(2));
            if (!fromProgram) return text;
            // Unread, the buffer keeps only its latest messages.
            if (_messages.Length > 65536) _messages.Remove(0, _messages.Length - 32768);
            _messages.Append(text).Append("\r\n");
            return null;
        }
        Match m = Regex.Match(s, @"^(PA|PR|JG|SP|AC|DC|BL|FL|GR)([XYZWABCD])\s*=\s*(.*)$");
        if (m.Success)
        {
            Axis a = _axes[AxisIndex(m.Groups[2].Value[0])];
            if (m.Groups[3].Value.Trim() == "?") return Number(Parameter(m.Groups[1].Value, a));
            SetParameter(m.Groups[1].Value, a, Evaluate(m.Groups[3].Value));
            return null;
        }
        m = Regex.Match(s, @"^([A-Za-z_][A-Za-z0-9_]*)\s*=\s*(.*)$");
        if (m.Success)
        {
            string name = m.Groups[1].Value;
            if (m.Groups[2].Value.Trim() == "?")
            {
                if (!_variables.ContainsKey(name)) throw new ArgumentException("Undefined variable " + name);
                return Number(_variables[name]);
            }
            _variables[name] = Evaluate(m.Groups[2].Value);
            return null;
        }
        if (s.Length < 2 || !char.IsUpper(s[0]) || !char.IsUpper(s[1])) throw new ArgumentException("Bad command " + s);
        string cmd = s.Substring(0, 2), arg = s.Substring(2).Trim();
        switch (cmd)
        {
            case "TP":
            case "TS":
            case "TD":
                var values = new List<string>();
                foreach (int a in AxisList(arg))
                    values.Add(" " + ((long)(cmd == "TS" ? Status(a) : _axes[a].Now)).ToString(_inv));
                return string.Join(",", values.ToArray());
            case "TB":
                return " " + (int)Operand("TB");
            case "TI":
                return " " + Bank(Inputs, arg.Length == 0 ? 0 : (int)Evaluate(arg)).ToString(_inv);
            case "SB":
            case "CB":
                _outputs[(int)Evaluate(arg)] = cmd == "SB";
                // The boat loader: its load request (output 47) brings a boat to the table, where input 17
                // (no boat at the transfer position) goes off; its unload request (48) takes it back to the magazine.
                if (_outputs[47] != _outputs[48]) _inputs[17] = _outputs[48];
                return null;
            case "OP":
                int bank = 0;
                foreach (string v in arg.Split(','))
                {
                    if (v.Trim().Length > 0)
                        for (int bit = 0; bit < 8; bit++) _outputs[bank * 8 + bit + 1] = (((int)Evaluate(v) >> bit) & 1) == 1;
                    bank++;
                }
                return null;
            case "BG":
                foreach (int a in AxisList(arg)) Begin(_axes[a]);
                return null;
            case "ST":
            case "AB":
                foreach (int a in AxisList(cmd == "AB" ? "" : arg)) _axes[a].Stop();
                return null;
            case "MO":
                foreach (int a in AxisList(arg))
                {
                    _axes[a].Stop();
                    _axes[a].MotorOff = true;
                }
                return null;
            case "SH":
                foreach (int a in AxisList(arg)) _axes[a].MotorOff = false;
                return null;
            case "DP":
                int i = 0;
                foreach (string v in arg.Split(','))
                {
                    if (v.Trim().Length > 0) _axes[i].Position = _axes[i].Target = Evaluate(v);
                    i++;
                }
                return null;
            case "PA":
            case "PR":
            case "JG":
            case "SP":
            case "AC":
            case "DC":
            case "BL":
            case "FL":
            case "GR":
                string[] list = arg.Split(',');
                for (int n = 0; n < list.Length && n < 4; n++)
                    if (list[n].Trim().Length > 0) SetParameter(cmd, _axes[n], Evaluate(list[n]));
                return null;
            case "HX":
                if (arg.Length == 0) _threads.Clear();
                else _threads.Remove((int)Evaluate(arg));
                return null;
            case "EN":
            case "WT":
            case "AM":
            case "MC":
            case "CF":
            case "WH":
            case "AL":
            case "TL":
            case "GA":
                // Programs run to their end as soon as they start and moves finish at once, so there
                // is nothing to halt or wait for; latches, torque limits and gearing are not simulated.
                return null;
            default:
                throw new ArgumentException("Unknown command " + s);
        }
    }

    private int Label(string label)
    {
        int line = Array.FindIndex(_program, l => l.Trim().Split(';')[0].Trim() == label);
        if (line < 0) throw new ArgumentException("Label " + label + " not found");
        return line;
    }

    /// <summary>Starts a label of the downloaded program on a thread, in place of what the thread ran.</summary>
    private void Run(string label, int thread)
    {
        _threads[thread] = Label(label);
        Resume(thread);
    }

    /// <summary>Runs a thread's program up to its EN, or up to a jump back that waits for the host.</summary>
    private void Resume(int thread)
    {
        int line;
        if (!_threads.TryGetValue(thread, out line)) return;
        for (; line < _program.Length; line++)
            foreach (string statement in Split(_program[line]))
            {
                string st = statement.Trim();
                if (st == "EN")
                {
                    _threads.Remove(thread);
                    return;
                }
                if (st.StartsWith("JP"))
                {
                    string[] jp = st.Substring(2).Split(',');
                    if (jp.Length > 1 && !Condition(jp[1])) continue;
                    int target = Label(jp[0].Trim());
                    if (target <= line)
                    {
                        _threads[thread] = target;
                        return;
                    }
                    line = target - 1;
                    break;
                }
                if (st.StartsWith("#")) continue;
                int at = _threads[thread], now;
                Execute(st, true);
                if (!_threads.TryGetValue(thread, out now) || now != at) return;     // halted, or started anew
            }
        _threads.Remove(thread);
    }

    /// <summary>A JP condition: two expressions compared with =, &lt;&gt;, &lt; or &gt;.</summary>
    private bool Condition(string condition)
    {
        Match m = Regex.Match(condition, "^(.*?)(<>|=|<|>)(.*)$");
        if (!m.Success) return Evaluate(condition) != 0;
        double left = Evaluate(m.Groups[1].Value), right = Evaluate(m.Groups[3].Value);
        switch (m.Groups[2].Value)
        {
            case "=": return left == right;
            case "<>": return left != right;
            case "<": return left < right;
            default: return left > right;
        }
    }

    /// <summary>The cell's analog inputs: a vacuum channel reads its vacuum while its valve is set and a part is on the cup.</summary>
    private double Analog(int channel)
    {
        int valve = VacuumValves[channel];
        return valve > 0 && _outputs[valve] && !_partMissing[channel] ? VacuumVolts : 0;
    }

    private static int AxisIndex(char c)
    {
        int i = Axes.IndexOf(c);
        return i >= 0 ? i : "ABCD".IndexOf(c);
    }

    private static IEnumerable<int> AxisList(string arg)
    {
        var list = new List<int>();
        foreach (char c in arg)
            if (AxisIndex(c) >= 0) list.Add(AxisIndex(c));
        if (list.Count == 0 && arg.Trim().Length == 0) list.AddRange(new[] { 0, 1, 2, 3 });
        return list;
    }

    private void SetParameter(string p, Axis a, double v)
    {
        switch (p)
        {
            case "PA": a.Target = v; a.JogMode = false; break;
            case "PR": a.Target = a.Now + v; a.JogMode = false; break;
            case "JG":
                if (a.Jogging) { a.Stop(); a.Jogging = true; a.JogStart = DateTime.Now; }
                a.JogSpeed = v; a.JogMode = true; break;
            case "SP": a.Speed = v; break;
            case "AC": a.Accel = v; break;
            case "DC": a.Decel = v; break;
            case "BL": a.Lower = v; break;
            case "FL": a.Upper = v; break;
            case "GR": a.Gear = v; break;
        }
    }

    private static double Parameter(string p, Axis a)
    {
        switch (p)
        {
            case "PA": case "PR": return a.Target;
            case "JG": return a.JogSpeed;
            case "SP": return a.Speed;
            case "AC": return a.Accel;
            case "DC": return a.Decel;
            case "BL": return a.Lower;
            case "GR": return a.Gear;
            default: return a.Upper;
        }
    }

    private static void Begin(Axis a)
    {
        if (a.MotorOff) throw new InvalidOperationException("Motor off");
        if (a.JogMode)
        {
            a.Stop();
            a.Jogging = true;
            a.JogStart = DateTime.Now;
        }
        else
            a.Position = Math.Max(a.Lower, Math.Min(a.Upper, a.Target));
    }

    /// <summary>The TS byte: moving 0x80, motor off 0x20, forward / reverse limit switch inactive 0x08 / 0x04.</summary>
    private int Status(int i)
    {
        Axis a = _axes[i];
        double p = a.Now;
        return (IsMoving(Axes[i].ToString()) ? 0x80 : 0) | (a.MotorOff ? 0x20 : 0) | (p < a.Upper ? 0x08 : 0) | (p > a.Lower ? 0x04 : 0);
    }

    /// <summary>Bits 1-8 of a bank of eight inputs or outputs (bank 0 holds 1 to 8).</summary>
    private static int Bank(bool[] bits, int bank)
    {
        int v = 0;
        for (int bit = 0; bit < 8; bit++) if (bits[bank * 8 + bit + 1]) v |= 1 << bit;
        return v;
    }

    /// <summary>MG arguments: quoted text and expressions separated by commas, with an optional {Fn.m} format.</summary>
    private string Message(string args)
    {
        var sb = new StringBuilder();
        foreach (Match m in Regex.Matches(args, "\"([^\"]*)\"|([^,\"]+)"))
        {
            if (m.Groups[1].Success) { sb.Append(m.Groups[1].Value); continue; }
            string item = m.Groups[2].Value.Trim();
            if (item.Length == 0) continue;
            int decimals = 4;
            Match f = Regex.Match(item, @"\{F(\d*)\.(\d+)\}");
            if (f.Success)
            {
                decimals = int.Parse(f.Groups[2].Value, _inv);
                item = item.Substring(0, f.Index).Trim();
            }
            sb.Append(Number(Evaluate(item), decimals));
        }
        return sb.ToString();
    }

    private static string Number(double v, int decimals = 4)
    {
        return " " + v.ToString("F" + decimals, _inv);
    }

    /// <summary>Evaluates an expression left to right, as the controller does: numbers, variables,
    /// operands (_TPX, _XQ0, _AB, ...), @IN[n] / @OUT[n] / @AN[n], + - * / and parentheses.</summary>
    private double Evaluate(string expression)
    {
        int pos = 0;
        double v = Expression(expression.Replace(" ", ""), ref pos);
        if (pos < expression.Replace(" ", "").Length) throw new ArgumentException("Bad expression " + expression);
        return v;
    }

    private double Expression(string e, ref int pos)
    {
        double v = Term(e, ref pos);
        while (pos < e.Length && "+-*/".IndexOf(e[pos]) >= 0)
        {
            char op = e[pos++];
            double r = Term(e, ref pos);
            v = op == '+' ? v + r : op == '-' ? v - r : op == '*' ? v * r : v / r;
        }
        return v;
    }

    private double Term(string e, ref int pos)
    {
        if (pos >= e.Length) throw new ArgumentException("Missing value");
        if (e[pos] == '-') { pos++; return -Term(e, ref pos); }
        if (e[pos] == '(')
        {
            pos++;
            double v = Expression(e, ref pos);
            if (pos < e.Length && e[pos] == ')') pos++;
            return v;
        }
        Match m = Regex.Match(e.Substring(pos), @"^(\d+\.?\d*|\.\d+|@[A-Z]+\[[^\]]*\]|_?[A-Za-z][A-Za-z0-9_]*)");
        if (!m.Success) throw new ArgumentException("Bad value " + e.Substring(pos));
        pos += m.Length;
        string t = m.Value;
        if (char.IsDigit(t[0]) || t[0] == '.') return double.Parse(t, _inv);
        if (t[0] == '@')
        {
            int n = (int)Evaluate(t.Substring(t.IndexOf('[') + 1).TrimEnd(']'));
            if (t.StartsWith("@IN[")) return Inputs[n] ? 1 : 0;
            if (t.StartsWith("@OUT[")) return _outputs[n] ? 1 : 0;
            if (t.StartsWith("@AN[")) return Analog(n);
            if (t.StartsWith("@ABS[")) return Math.Abs(n);
            throw new ArgumentException("Unknown function " + t);
        }
        if (t[0] == '_') return Operand(t.Substring(1));
        if (!_variables.ContainsKey(t)) throw new ArgumentException("Undefined variable " + t);
        return _variables[t];
    }

    private double Operand(string o)
    {
        if (o.StartsWith("XQ"))                 // the line a thread runs at, -1 when it runs nothing
        {
            int line;
            return _threads.TryGetValue(o.Length > 2 ? int.Parse(o.Substring(2), _inv) : 0, out line) ? line : -1;
        }
        if (o == "AB") return _fAbort ? 0 : 1;  // abort input, 0 while the emergency stop is pressed
        if (o == "TB") return _threads.Count > 0 ? 0x80 : 0;   // DMC_PROG_BUSY while a program runs
        if (o.StartsWith("OP")) return Bank(_outputs, o.Length > 2 ? int.Parse(o.Substring(2), _inv) : 0);
        if (o.StartsWith("TI")) return Bank(Inputs, o.Length > 2 ? int.Parse(o.Substring(2), _inv) : 0);
        if (o.Length == 3 && AxisIndex(o[2]) >= 0)
        {
            int i = AxisIndex(o[2]);
            Axis a = _axes[i];
            switch (o.Substring(0, 2))
            {
                case "TP": case "TD": case "RP": return a.Now;
                case "TS": return Status(i);
                case "BG": return IsMoving(Axes[i].ToString()) ? 1 : 0;
                case "AL": return 1;            // latch not occurred
                case "HM": return a.Now > 0 ? 1 : 0;    // home switch: 0 at or below home (0)
                case "PA": case "PR": case "JG": case "SP": case "AC": case "DC": case "BL": case "FL":
                    return Parameter(o.Substring(0, 2), a);
            }
        }
        throw new ArgumentException("Unknown operand _" + o);
    }
}
