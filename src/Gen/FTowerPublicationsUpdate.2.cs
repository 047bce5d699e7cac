using FullSerializer;
using Timeline.Services;

namespace Gen
{
}
