#!/usr/bin/env bash
# Installs what a clean machine lacks, builds the assemblies and the stand-in native library, and
# runs the tests (./run.sh test) or the example (./run.sh example) in a 32-bit Mono.
set -euo pipefail
cd "$(dirname "$0")"
command=${1:-test}
out=$PWD/build
case "$(uname -m)" in
	x86_64|i?86) arch=i386 cc=i686-linux-gnu-gcc ;;
	aarch64|arm*) arch=armhf cc=arm-linux-gnueabihf-gcc ;;
	*) arch= cc= ;;
esac

if [ -n "$arch" ] && ! command -v "$cc" >/dev/null || ! command -v mono >/dev/null; then
	export DEBIAN_FRONTEND=noninteractive
	[ -z "$arch" ] || dpkg --add-architecture "$arch"
	apt-get update -qq
	apt-get install -y -qq --no-install-recommends mono-devel \
		${arch:+libc6:$arch zlib1g:$arch libgssapi-krb5-2:$arch gcc-${cc%-gcc} libc6-dev-$arch-cross} >/dev/null
fi

dotnet build tests/Tests.csproj -nologo -v q -o "$out/bin"
dotnet build example/Example.csproj -nologo -v q -o "$out/bin"

mono=$out/mono/usr/bin/mono-sgen
if [ -n "$arch" ] && [ ! -x "$mono" ]; then
	rm -rf "$out/mono" && mkdir -p "$out/mono/deb"
	(cd "$out/mono/deb" && apt-get download -qq "mono-runtime-sgen:$arch" "mono-runtime-common:$arch" 2>/dev/null)
	for deb in "$out"/mono/deb/*.deb; do dpkg -x "$deb" "$out/mono"; done
	sed "s|\$mono_libdir|$out/mono/usr/lib|g" "$out/mono/etc/mono/config" >"$out/mono/config"
fi
if [ -z "$arch" ] || ! "$mono" --version >/dev/null 2>&1; then
	echo "Built; this machine runs no 32-bit Mono, so nothing was run."
	exit 0
fi
"$cc" -shared -fPIC -O2 -Wall -o "$out/bin/libProgramNative.so" stubs/*.c

run() { "$mono" --config "$out/mono/config" "$@"; }
if [ "$command" = example ]; then
	run "$out/bin/Example.exe"
else
	packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
	rm -f "$out/results.xml"
	status=0
	run "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe" "$out/bin/Tests.dll" -noshadow -xml "$out/results.xml" || status=$?
	grep -o '<assembly [^>]*>' "$out/results.xml" | sed 's/.* passed="\([0-9]*\)" failed="\([0-9]*\)".*/\1 passed, \2 failed/' || true
	exit $status
fi
