/*
 * Parses SVG path data character by character and sends each segment to the sink as soon as it is
 * read. Parse wraps a one-shot parser. Run reads the command letters and repeats the last command
 * for each further group of numbers, while Execute turns every command into absolute coordinates.
 * The fields carry the current point, the figure's start, the last control point and the last
 * command from one command to the next, which relative, smooth and close commands rely on.
 * Malformed data throws FormatException after the earlier segments have already reached the sink.
 */
using System;
using System.Globalization;

namespace Galdaria.Common.Portable.Imaging.Svg.PathStringParser
{
    /// <summary>
    /// Reads SVG path data (the d="..." attribute) and replays it into an <see cref="IPathDefinition"/> in absolute
    /// coordinates. Smooth curves are made explicit and elliptical arcs become cubic Béziers, so the sink only gets
    /// BeginFigure, lineTo, cubicTo, quadTo and EndFigure.
    /// </summary>
    public class SvgPathDataParser
    {
        private readonly string _data;
        private readonly IPathDefinition _sink;
        private int _pos;
        /// <summary>
        /// Current point, start of the open figure (where Z returns), and the last control point of
        /// the previous cubic or quadratic, which S and T reflect.
        /// </summary>
        private float _x, _y, _startX, _startY, _ctrlX, _ctrlY;
        /// <summary>
        /// Upper-case previous command. The control point fields keep values from older curves
        /// after a line, so S and T check this before reflecting.
        /// </summary>
        private char _lastCommand;
        /// <summary>
        /// Whether BeginFigure was sent without its EndFigure yet; keeps the sink calls paired.
        /// </summary>
        private bool _figureOpen;

        private SvgPathDataParser(string data, IPathDefinition sink)
        {
            // Null data is read as empty and produces no sink calls.
            _data = data ?? "";
            _sink = sink;
        }

        public static void Parse(string pathData, IPathDefinition sink)
        {
            new SvgPathDataParser(pathData, sink).Run();
        }

        private void Run()
        {
            // A space means no command has been read yet, so a number before any letter is an
            // error.
            char command = ' ';
            while (SkipSeparators())
            {
                var c = _data[_pos];
                if (char.IsLetter(c))
                {
                    command = c;
                    _pos++;
                }
                else if (command == ' ')
                {
                    throw new FormatException("Path data must start with a command: " + _data);
                }
                else if (command == 'Z' || command == 'z')
                {
                    throw new FormatException("Unexpected number after close command at " + _pos + " in " + _data);
                }
                else if (command == 'M' || command == 'm')
                {
                    // numbers after a moveto are implicit linetos
                    command = command == 'M' ? 'L' : 'l';
                }
                // Execute reads the numbers of exactly one command, and the loop calls it again
                // for each further group, e.g. "L 1 2 3 4" runs L twice.
                Execute(command);
                // Recorded after Execute, so S and T in the next round see the command that came
                // right before them.
                _lastCommand = char.ToUpperInvariant(command);
            }
            // A figure still open when the data ends without Z is ended as not closed.
            EndFigure(false);
        }

        private void Execute(char command)
        {
            var relative = char.IsLower(command);
            // The origin is fixed before any number is read, so all six numbers of a relative C
            // are offsets from the same point.
            float ox = relative ? _x : 0, oy = relative ? _y : 0;
            switch (char.ToUpperInvariant(command))
            {
                case 'M':
                    _x = ox + Number();
                    _y = oy + Number();
                    _startX = _x;
                    _startY = _y;
                    // A new moveto ends the previous figure unclosed before it starts the next
                    // one.
                    EndFigure(false);
                    _sink.BeginFigure(_x, _y);
                    _figureOpen = true;
                    break;
                case 'L':
                    LineTo(ox + Number(), oy + Number());
                    break;
                case 'H':
                    LineTo(ox + Number(), _y);
                    break;
                case 'V':
                    LineTo(_x, oy + Number());
                    break;
                case 'C':
                    CubicTo(ox + Number(), oy + Number(), ox + Number(), oy + Number(), ox + Number(), oy + Number());
                    break;
                case 'S':
                    // Reflects the previous second control point through the current point, e.g.
                    // control (4,0) and current (5,0) give (6,0). Without a preceding C or S, the
                    // current point serves as the first control point.
                    var reflectC = _lastCommand == 'C' || _lastCommand == 'S';
                    CubicTo(reflectC ? 2 * _x - _ctrlX : _x, reflectC ? 2 * _y - _ctrlY : _y,
                        ox + Number(), oy + Number(), ox + Number(), oy + Number());
                    break;
                case 'Q':
                    QuadTo(ox + Number(), oy + Number(), ox + Number(), oy + Number());
                    break;
                case 'T':
                    // Same reflection for quadratics, using the single stored control point.
                    var reflectQ = _lastCommand == 'Q' || _lastCommand == 'T';
                    QuadTo(reflectQ ? 2 * _x - _ctrlX : _x, reflectQ ? 2 * _y - _ctrlY : _y, ox + Number(), oy + Number());
                    break;
                case 'A':
                    var rx = Math.Abs(Number());
                    var ry = Math.Abs(Number());
                    var rotation = Number();
                    var largeArc = Flag();
                    var sweep = Flag();
                    ArcTo(rx, ry, rotation, largeArc, sweep, ox + Number(), oy + Number());
                    break;
                case 'Z':
                    // After a close, the next drawing command opens a new figure at the start
                    // point through EnsureFigure.
                    EndFigure(true);
                    _x = _startX;
                    _y = _startY;
                    break;
                default:
                    // Unknown letters fail here, after Run has already consumed them.
                    throw new FormatException("Unknown path command '" + command + "' in " + _data);
            }
        }

        private void EndFigure(bool isClosed)
        {
            if (_figureOpen)
            {
                _sink.EndFigure(isClosed);
                _figureOpen = false;
            }
        }

        /// <summary>
        /// Opens a figure at the current point for a segment with no moveto before it, e.g. data
        /// starting with L, which begins at (0,0), or a segment right after Z.
        /// </summary>
        private void EnsureFigure()
        {
            if (!_figureOpen)
            {
                _sink.BeginFigure(_x, _y);
                _figureOpen = true;
            }
        }

        private void LineTo(float x, float y)
        {
            EnsureFigure();
            _sink.lineTo(x, y);
            _x = x;
            _y = y;
        }

        private void CubicTo(float x1, float y1, float x2, float y2, float x, float y)
        {
            EnsureFigure();
            _sink.cubicTo(x1, y1, x2, y2, x, y);
            // The second control point is kept for a following S.
            _ctrlX = x2;
            _ctrlY = y2;
            _x = x;
            _y = y;
        }

        private void QuadTo(float x1, float y1, float x, float y)
        {
            EnsureFigure();
            _sink.quadTo(x1, y1, x, y);
            // The single control point is kept for a following T.
            _ctrlX = x1;
            _ctrlY = y1;
            _x = x;
            _y = y;
        }

        // Endpoint to centre parameterisation as in the SVG specification (appendix F.6), then one cubic per quarter turn at most.
        private void ArcTo(double rx, double ry, double rotationDegrees, bool largeArc, bool sweep, float x, float y)
        {
            // A zero radius, or an arc that ends where it starts, is drawn as a straight line.
            // This also keeps den below from being zero.
            if (rx == 0 || ry == 0 || (x == _x && y == _y))
            {
                LineTo(x, y);
                return;
            }
            var phi = rotationDegrees * Math.PI / 180;
            double cos = Math.Cos(phi), sin = Math.Sin(phi);
            // Half the chord, turned into the ellipse's own axes.
            double dx = (_x - x) / 2.0, dy = (_y - y) / 2.0;
            double x1 = cos * dx + sin * dy, y1 = -sin * dx + cos * dy;
            var lambda = x1 * x1 / (rx * rx) + y1 * y1 / (ry * ry);
            // Radii too small to reach the end point are grown by the same factor until the
            // ellipse just fits. E.g. a half chord of 10 with rx = ry = 5 gives lambda = 4, so
            // both radii become 10.
            if (lambda > 1)
            {
                rx *= Math.Sqrt(lambda);
                ry *= Math.Sqrt(lambda);
            }
            var num = rx * rx * ry * ry - rx * rx * y1 * y1 - ry * ry * x1 * x1;
            var den = rx * rx * y1 * y1 + ry * ry * x1 * x1;
            // The sign picks one of the two possible centres. Math.Max keeps rounding from taking
            // the square root of a tiny negative number.
            var coef = (largeArc == sweep ? -1 : 1) * Math.Sqrt(Math.Max(0, num / den));
            double cx1 = coef * rx * y1 / ry, cy1 = -coef * ry * x1 / rx;
            double cx = cos * cx1 - sin * cy1 + (_x + x) / 2.0, cy = sin * cx1 + cos * cy1 + (_y + y) / 2.0;
            var theta1 = Math.Atan2((y1 - cy1) / ry, (x1 - cx1) / rx);
            // Sweep angle from the start vector to the end vector. The lines below make it
            // positive when sweep is set and negative otherwise.
            var delta = Math.Atan2((-y1 - cy1) / ry, (-x1 - cx1) / rx) - theta1;
            if (sweep && delta < 0) delta += 2 * Math.PI;
            if (!sweep && delta > 0) delta -= 2 * Math.PI;

            // One cubic per quarter turn or part of one: 180° gives 2 and 181° gives 3. The
            // epsilon keeps exactly 90° at 1.
            var segments = Math.Max(1, (int)Math.Ceiling(Math.Abs(delta) / (Math.PI / 2) - 1e-9));
            var step = delta / segments;
            // Handle length for approximating an arc of step radians with a cubic; for a quarter
            // turn it is about 0.5523.
            var k = 4.0 / 3.0 * Math.Tan(step / 4);
            for (var i = 0; i < segments; i++)
            {
                double a1 = theta1 + i * step, a2 = a1 + step;
                double e1x = Math.Cos(a1), e1y = Math.Sin(a1), e2x = Math.Cos(a2), e2y = Math.Sin(a2);
                // Control points lie along the tangents at both ends of the segment, k lengths out
                // on the unit circle. ArcPoint then maps them onto the ellipse.
                var p1 = ArcPoint(cx, cy, rx, ry, cos, sin, e1x - k * e1y, e1y + k * e1x);
                var p2 = ArcPoint(cx, cy, rx, ry, cos, sin, e2x + k * e2y, e2y - k * e2x);
                // The last segment ends exactly on the requested point, so rounding in the
                // trigonometry does not move the current point.
                var end = i == segments - 1 ? new[] { x, y } : ArcPoint(cx, cy, rx, ry, cos, sin, e2x, e2y);
                CubicTo(p1[0], p1[1], p2[0], p2[1], end[0], end[1]);
            }
        }

        private static float[] ArcPoint(double cx, double cy, double rx, double ry, double cos, double sin, double ux, double uy)
        {
            // Maps a unit-circle point onto the ellipse: scale by rx and ry, rotate by the arc's
            // rotation, then add the centre.
            return new[] { (float)(cx + rx * ux * cos - ry * uy * sin), (float)(cy + rx * ux * sin + ry * uy * cos) };
        }

        private bool SkipSeparators()
        {
            // Commas and whitespace only separate tokens. Returning false at the end of the data
            // ends Run's loop.
            while (_pos < _data.Length && (char.IsWhiteSpace(_data[_pos]) || _data[_pos] == ','))
            {
                _pos++;
            }
            return _pos < _data.Length;
        }

        private bool Flag()
        {
            SkipSeparators();
            // A flag is a single character, so the compact "0 110 10" after the radii reads as
            // rotation 0, two flags of 1, then x = 0 and y = 10.
            if (_pos >= _data.Length || (_data[_pos] != '0' && _data[_pos] != '1'))
            {
                throw new FormatException("Arc flag expected at " + _pos + " in " + _data);
            }
            return _data[_pos++] == '1';
        }

        private float Number()
        {
            SkipSeparators();
            var start = _pos;
            // Reads a sign, digits with at most one dot, and an optional exponent. A second dot
            // starts a new number, so "0.5.5" reads as 0.5 and .5.
            if (_pos < _data.Length && (_data[_pos] == '+' || _data[_pos] == '-')) _pos++;
            var seenDot = false;
            while (_pos < _data.Length && (char.IsDigit(_data[_pos]) || (_data[_pos] == '.' && !seenDot)))
            {
                seenDot |= _data[_pos] == '.';
                _pos++;
            }
            if (_pos < _data.Length && (_data[_pos] == 'e' || _data[_pos] == 'E'))
            {
                _pos++;
                if (_pos < _data.Length && (_data[_pos] == '+' || _data[_pos] == '-')) _pos++;
                while (_pos < _data.Length && char.IsDigit(_data[_pos])) _pos++;
            }
            // An empty token (such as a letter where a number was due) or a lone sign fails to
            // parse and throws.
            if (!float.TryParse(_data.Substring(start, _pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            {
                throw new FormatException("Number expected at " + start + " in " + _data);
            }
            return value;
        }
    }
}
