/*
 * How a report draws its data: chart, table, or nothing.
 */
namespace PelroDor.Reports
{
    enum ReporterDisplayType
    {
        Graphical,
        Tabular,
        None
    }
}
