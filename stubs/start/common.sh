# Sourced by the start scripts, from the repository's root: the build folder, building what is
# missing, and the server replacement.
out="${BuildRoot:-$PWD/}"

# build PROJECT OUTPUT: builds the project when its output (OUTPUT, below ${out}bin/) is missing.
build() { [ -f "${out}bin/$2" ] || dotnet build -nologo -v q "$1" >&2; }

# start_server PORT LOG: starts the server replacement on PORT, its output going to LOG, and waits
# until it answers; its process id is left in $server.
start_server() {
  build stubs/Servers/Servers.csproj Servers/Servers.exe
  mono "${out}bin/Servers/Servers.exe" "$1" > "$2" 2>&1 &
  server=$!
  for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/"$1") 2>/dev/null && break; sleep 0.1; done
}
